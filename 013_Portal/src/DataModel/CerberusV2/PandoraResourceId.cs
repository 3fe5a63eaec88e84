/*
 * Identifies an external target of the PandoraResource type by a Guid. Two ids are equal when
 * their Guids match and their runtime types are identical, and the hash is the Guid's hash.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль " + nameof(Portal) + "." + nameof(DataModel) + "." + nameof(CerberusV2_2))]
    public class PandoraResourceId : IExternalTargetId, IEquatable<IExternalTargetId>
    {
        public PandoraResourceId(Guid id) { Id = id; }

        public Guid Id { get; }

        public ExternalTargetType Type => ExternalTargetType.PandoraResource;
        protected bool Equals(PandoraResourceId other) => Id.Equals(other.Id);

        /// <summary>
        /// Another IExternalTargetId implementation with the same Guid is still unequal, because
        /// Equals(object) checks the exact type.
        /// </summary>
        public bool Equals(IExternalTargetId other) => Equals((object) other);

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((PandoraResourceId) obj);
        }

        public override int GetHashCode() => Id.GetHashCode();
    }
}
