/*
 * Describes a change to a client's attributes as values to write plus names to delete.
 * Construction fails when both are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.ApiKeys
{
    public class ClientAttributesPatch
    {
        public ClientAttributesPatch(Portal.Common.RequisitesBase updates, IList<string> deletes = null)
        {
            if (updates is null)
                updates = new Common.RequisitesBase();

            bool hasNoDeletes = deletes is null || !deletes.Any();

            // Null updates are replaced by an empty set first, so null or empty input on both
            // sides throws ArgumentException.
            if (!updates.Any() && hasNoDeletes)
                throw new ArgumentException("Запрос должен содержать хотя бы один обновляемый или удаляемый атрибут.");

            Updates = updates;
            Deletes = deletes;
        }

        public Common.RequisitesBase Updates { get; }

        public IList<string> Deletes { get; }

        /// <summary>
        /// Update keys come first, then delete names, so a name present in both is returned twice.
        /// </summary>
        public IEnumerable<string> GetAllRequisiteNames()
            => (Updates?.Keys ?? Enumerable.Empty<string>())
                .Concat(Deletes ?? Enumerable.Empty<string>());
    }
}
