/*
 * Identifies a Cerberus target that is an Object. Equality and hashing are delegated to the
 * wrapped Object, so two ids built from equal paths compare equal.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль " + nameof(Portal) + "." + nameof(DataModel) + "." + nameof(CerberusV2_2))]
    public class CerberusObjectId : ICerberusTargetId, IEquatable<ICerberusTargetId>
    {
        public CerberusObjectId(Object id) { Id = id; }

        public Object Id { get; }

        public CerberusTargetType Type => CerberusTargetType.Object;

        /// <summary>
        /// Routes through Equals(object), so another ICerberusTargetId implementation never equals
        /// this one, because the runtime types must match exactly.
        /// </summary>
        public bool Equals(ICerberusTargetId other) => Equals((object) other);

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((CerberusObjectId) obj);
        }

        public override int GetHashCode()
        {
            // The hash comes from the Object's segment-based hash, which keeps it consistent with
            // the Id-based equality.
            return Id != null ? Id.GetHashCode() : 0;
        }

        public static bool operator ==(CerberusObjectId left, CerberusObjectId right) => Equals(left, right);

        public static bool operator !=(CerberusObjectId left, CerberusObjectId right) => !Equals(left, right);

        protected bool Equals(CerberusObjectId other) => Id.Equals(other.Id);
    }
}
