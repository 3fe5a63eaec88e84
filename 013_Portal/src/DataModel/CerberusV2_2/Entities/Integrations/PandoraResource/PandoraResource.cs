/*
 * Represents a Pandora resource as an external target identified only by its PandoraResourceId,
 * with equality and hashing taken from that id.
 */
using System;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource
{
    public class PandoraResource : IExternalTarget, IEquatable<IExternalTarget>, IEquatable<PandoraResource>
    {
        public PandoraResource(PandoraResourceId id)
        {
            Id = id;
        }

        /// <summary>
        /// The explicit implementation serves the interface's IExternalTargetId view, while the
        /// public property keeps the concrete id type.
        /// </summary>
        IExternalTargetId IExternalTarget.Id => Id;

        public PandoraResourceId Id { get; }

        public bool Equals(PandoraResource other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            if (other.GetType() != GetType())
                return false;
            // Delegates to PandoraResourceId equality, which compares the wrapped Guids.
            return Id.Equals(other.Id);
        }

        public bool Equals(IExternalTarget other)
        {
            return Equals(other as PandoraResource);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PandoraResource);
        }

        public override int GetHashCode()
        {
            return Id?.GetHashCode() ?? 0;
        }
    }
}
