/*
 * Describes an external resource by its Guid-based id, together with the operation names and
 * operations-group names allowed on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль " + nameof(Portal) + "." + nameof(DataModel) + "." + nameof(CerberusV2_2))]
    public class PandoraResource : IExternalTarget, IEquatable<IExternalTarget>
    {
        internal PandoraResource(PandoraResourceId id, List<string> allowedOperations, List<string> allowedOperationsGroups)
        {
            Id = id;
            // Null lists become empty, so the Except calls in Equals never receive null.
            AllowedOperationsGroups = allowedOperationsGroups ?? new List<string>();
            AllowedOperations = allowedOperations ?? new List<string>();
        }

        IExternalTargetId IExternalTarget.Id => Id;

        public PandoraResourceId Id { get; }
        public List<string> AllowedOperations { get; }
        public List<string> AllowedOperationsGroups { get; }

        protected bool Equals(PandoraResource other)
        {
            // Compares the lists as sets, ignoring order and repeats, so ["read","read","write"]
            // equals ["write","read"].
            return Id.Equals(other.Id) && !AllowedOperations.Except(other.AllowedOperations).Any() &&
                   !other.AllowedOperations.Except(AllowedOperations).Any() && !AllowedOperationsGroups.Except(other.AllowedOperationsGroups).Any() &&
                   !other.AllowedOperationsGroups.Except(AllowedOperationsGroups).Any();
        }

        /// <summary>
        /// Goes through Equals(object), which requires the exact same runtime type.
        /// </summary>
        public bool Equals(IExternalTarget other) => Equals((object) other);

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((PandoraResource) obj);
        }

        /// <summary>
        /// Hashes only Id. This stays consistent with Equals, because equal resources always share
        /// Id.
        /// </summary>
        public override int GetHashCode() => Id.GetHashCode();
    }
}
