/*
 * Holds an object-type permission target, made of the object plus the operations and operation
 * groups allowed on it, with equality decided by the object alone.
 */
using System;
using System.Collections.Generic;
using Portal.DataModel.CerberusV2;
using Object = Portal.DataModel.CerberusV2.Object;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget
{
    public class CerberusTargetObject : ICerberusTarget, IEquatable<ICerberusTarget>, IEquatable<CerberusTargetObject>
    {
        internal CerberusTargetObject(Object @object, IReadOnlyList<string> allowedOperations, IReadOnlyList<string> allowedOperationsGroups)
        {
            Object = @object;
            // Null lists become empty lists, so readers never see null; non-null lists are stored
            // as given, not copied.
            AllowedOperations = allowedOperations ?? new List<string>();
            AllowedOperationsGroups = allowedOperationsGroups ?? new List<string>();
        }

        public Object Object { get; }
        public CerberusTargetType Type => CerberusTargetType.Object;
        public IReadOnlyList<string> AllowedOperations { get; }

        public IReadOnlyList<string> AllowedOperationsGroups { get; }

        /// <summary>
        /// Only Object is compared, so two targets for the same object with different operation
        /// lists are equal and hash alike. The exact-type check keeps a derived type from ever
        /// equalling this one. No == operator is declared, so the null test here is a reference
        /// test.
        /// </summary>
        public bool Equals(CerberusTargetObject other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (other.GetType() != GetType())
                return false;
            return Object.Equals(other.Object);
        }

        public bool Equals(ICerberusTarget other)
        {
            return Equals(other as CerberusTargetObject);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CerberusTargetObject);
        }

        public override int GetHashCode()
        {
            return Object?.GetHashCode() ?? 0;
        }
    }
}
