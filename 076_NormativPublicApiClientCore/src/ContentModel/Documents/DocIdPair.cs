/*
 * Immutable module and document id pair with value equality, used to build document paths and safe
 * as a dictionary key.
 */
using System;

namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class DocIdPair : IEquatable<DocIdPair>
    {
        public int ModuleId { get; }

        public int DocumentId { get; }

        public DocIdPair(int moduleId, int documentId)
        {
            ModuleId = moduleId;
            DocumentId = documentId;
        }

        public bool Equals(DocIdPair other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return ModuleId == other.ModuleId && DocumentId == other.DocumentId;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a derived type never equals a
            // DocIdPair.
            if (obj.GetType() != GetType()) return false;

            return Equals((DocIdPair) obj);
        }

        public override int GetHashCode()
        {
            // Overflow wraps in the default unchecked context. Example: for (1, 5), 397 ^ 5 gives
            // 392.
            return (ModuleId * 397) ^ DocumentId;
        }
    }
}
