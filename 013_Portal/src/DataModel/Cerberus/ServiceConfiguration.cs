/*
 * Configuration of one service: name, access-check mode, description, audit flag and a list of
 * principal-type restrictions. The copy constructor copies the restrictions into a new list, so
 * adding or removing items on the copy leaves the source list alone. Equality checks each field in
 * turn and compares the lists through IsEquivalentTo. The hash sorts the restrictions so that
 * their order does not affect it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Portal.DataModel.Cerberus.Utilities;
using Portal.DataModel.Common;

namespace Portal.DataModel.Cerberus
{
    public class ServiceConfiguration : IEntity
    {
        public ServiceConfiguration()
        {
        }

        public ServiceConfiguration(ServiceConfiguration service)
        {
            // A null source throws ArgumentNullException; a null restriction list on the source
            // stays null on the copy.
            if (service == null)
                throw new ArgumentNullException(nameof(service));
            
            Name = service.Name;
            CheckAccessMode = service.CheckAccessMode;
            Description = service.Description;
            AuditEnabled = service.AuditEnabled;

            if (service.PrincipalTypeRestrictions != null)
            {
                PrincipalTypeRestrictions = new List<ServicePrincipalTypeRestrictions>(service.PrincipalTypeRestrictions.Count);
                PrincipalTypeRestrictions.AddRange(service.PrincipalTypeRestrictions);
            }
        }

        public string Name { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public CheckAccessModes CheckAccessMode { get; set; }

        public List<ServicePrincipalTypeRestrictions> PrincipalTypeRestrictions { get; set; }

        public string Description { get; set; }

        public bool? AuditEnabled { get; set; }

        public override string ToString()
        {
            // The keys are fixed, and PrincipalTypeRestrictions defaults to an empty string. A
            // null AuditEnabled prints as an empty string because Nullable<bool>.ToString()
            // returns "" when there is no value.
            var bag = new Dictionary<string, string>
            {
                { nameof(Name), Name },
                { nameof(Description), Description },
                { nameof(AuditEnabled), AuditEnabled.ToString() },
                { nameof(CheckAccessMode), CheckAccessMode.ToString() },
                { nameof(PrincipalTypeRestrictions), string.Empty }
            };

            if (PrincipalTypeRestrictions != null)
            {
                var principalTypeRestrictions = PrincipalTypeRestrictions.Select(x => x.ToString()).ToStringWithSeparator(", ");
                // For example, two restrictions print as "[A, B]"; with a null list the entry
                // reads "PrincipalTypeRestrictions: ".
                bag[nameof(PrincipalTypeRestrictions)] = "[" + principalTypeRestrictions + "]";
            }

            return bag.Select(x => x.Key + ": " + x.Value).ToStringWithSeparator(", ");
        }

        public override int GetHashCode()
        {
            var hashes = new List<int>()
            {
                Name != null ? Name.GetHashCode() : 0,
                (int)CheckAccessMode,
                Description != null ? Description.GetHashCode() : 0,
                AuditEnabled.GetHashCode()
            };

            if (PrincipalTypeRestrictions != null)
                hashes.AddRange(PrincipalTypeRestrictions.Select(x => Convert.ToInt32(x)).OrderBy(x => x));
            else
                hashes.Add(0);

            unchecked
            {
                // Folds the list: starting from the Name hash, each next value h gives hashCode =
                // hashCode * 397 ^ h, wrapping on overflow.
                var hashCode = hashes.First();
                foreach (var hash in hashes.Skip(1))
                {
                    hashCode = (hashCode * 397) ^ hash;
                }

                return hashCode;
            }
        }

        protected bool Equals(ServiceConfiguration other)
        {
            if (other == null) 
                return false;
            if (!string.Equals(Name, other.Name)) 
                return false;
            if (CheckAccessMode != other.CheckAccessMode) 
                return false;
            if (!string.Equals(Description, other.Description)) 
                return false;
            // Lifted comparison: two null values are equal, but null against true or false is not.
            if (AuditEnabled != other.AuditEnabled) 
                return false;
            return PrincipalTypeRestrictions.IsEquivalentTo(other.PrincipalTypeRestrictions);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) 
                return false;
            if (ReferenceEquals(this, obj)) 
                return true;
            // Requires an exact runtime type match, so an AddServiceRequest never equals a plain
            // ServiceConfiguration with the same fields.
            if (obj.GetType() != GetType()) 
                return false;
            return Equals((ServiceConfiguration)obj);
        }
    }
}
