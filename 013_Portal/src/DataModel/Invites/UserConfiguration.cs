/*
 * UserConfiguration holds the user-side options of an invite: whether upregistration is needed and
 * its customization id, whether a wizard is shown, and the requisites. ShouldSetPassword is only
 * another name for NeedUpregistration. Equals and GetHashCode both use the same three fields and
 * leave requisites out, while ToString also prints the requisites.
 */
using System;
using System.Text;
using Portal.Requisites;

namespace Portal.DataModel.Invites
{
    public class UserConfiguration
    {
        public UserConfiguration()
        {
        }

        public UserConfiguration(UserConfiguration source)
        {
            // Since ShouldSetPassword just returns NeedUpregistration, the OR equals
            // source.NeedUpregistration. The chained assignment sets the same flag twice.
            NeedUpregistration = ShouldSetPassword = source.NeedUpregistration || source.ShouldSetPassword;
            UpregistrationCustomizeId = source.UpregistrationCustomizeId;
            NeedWizard = source.NeedWizard;
            Requisites = source.Requisites;
        }

        /// <summary>
        /// Reads and writes NeedUpregistration directly, so the two names never disagree.
        /// </summary>
        [Obsolete("Use NeedUpregistration parameter.")]
        public bool ShouldSetPassword
        {
            get => NeedUpregistration;
            set { NeedUpregistration = value; }
        }

        public bool NeedUpregistration { get; set; }

        public bool NeedWizard { get; set; }

        public string UpregistrationCustomizeId { get; set; }

        public Portal.Requisites.Requisites Requisites { get; set; }

        /// <summary>
        /// Requisites are not compared here, nor hashed by GetHashCode; other must not be
        /// null.
        /// </summary>
        public bool Equals(UserConfiguration other)
        {
            return NeedUpregistration == other.NeedUpregistration &&
                   UpregistrationCustomizeId == other.UpregistrationCustomizeId &&
                   NeedWizard == other.NeedWizard;
        }

        /// <summary>
        /// Requires the exact same runtime type, so an instance of a derived class never equals a
        /// base instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((UserConfiguration)obj);
        }

        public override int GetHashCode()
        {
            // Hashes only the fields compared by Equals, so equal configs hash alike.
            return (NeedUpregistration, UpregistrationCustomizeId, NeedWizard).GetHashCode();
        }
        
        public override string ToString()
        {
            return $"{nameof(NeedUpregistration)}: {NeedUpregistration}, " +
                   $"{nameof(UpregistrationCustomizeId)}: {UpregistrationCustomizeId}, " +
                   $"{nameof(NeedWizard)}: {NeedWizard}, " +
                   RequisitesToString();
        }

        /// <summary>
        /// With Requisites holding a single key a with value b, this gives "Requisites: [ a : b;
        /// ]". A null Requisites gives "Requisites: [ ]".
        /// </summary>
        private string RequisitesToString()
        {
            var result = new StringBuilder();
            result.Append($"{nameof(Requisites)}: ");
            result.Append("[ ");
            if (Requisites != null)
                foreach (var requisite in Requisites)
                    result.Append($"{requisite.Key} : {requisite.Value}; ");
            result.Append("]");
            return result.ToString();
        }
    }
}
