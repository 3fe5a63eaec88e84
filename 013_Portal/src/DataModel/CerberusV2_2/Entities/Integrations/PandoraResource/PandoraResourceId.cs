/*
 * Wraps a Guid as the id of a Pandora resource. Equality and hashing rest on the Guid value, and
 * the external target type is fixed to PandoraResource.
 */
using System;
using Newtonsoft.Json;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource
{
    public class PandoraResourceId : IExternalTargetId, IEquatable<IExternalTargetId>, IEquatable<PandoraResourceId>
    {
        /// <summary>
        /// Lets Json.NET build the value through this internal constructor, binding the id
        /// parameter to the Id property.
        /// </summary>
        [JsonConstructor]
        internal PandoraResourceId(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }

        public ExternalTargetType Type => ExternalTargetType.PandoraResource;

        public bool Equals(PandoraResourceId other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The exact-type check keeps derived types unequal to this one even when they hold the
            // same Guid.
            if (other.GetType() != GetType())
                return false;
            return Id.Equals(other.Id);
        }

        public bool Equals(IExternalTargetId other)
        {
            return Equals(other as PandoraResourceId);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PandoraResourceId);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
