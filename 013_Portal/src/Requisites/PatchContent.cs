/*
 * Holds requisite updates and a list of requisite names to delete, refuses construction when both
 * are empty, and can list every name it touches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Portal.Requisites
{
    public class PatchContent
    {
        private Portal.Common.RequisitesBase updatesProp;

        public PatchContent(Portal.Common.RequisitesBase updates, IList<string> deletes = null)
        {
            if (updates == null)
                updates = new Portal.Common.RequisitesBase();
            // A null or empty deletes list together with an empty update set throws
            // ArgumentException; null updates count as empty.
            var noDeletes = deletes == null || !deletes.Any();
            var noUpdates = !updates.Any();
            if (noUpdates && noDeletes)
                throw new ArgumentException(
                    "Запрос должен содержать хотя бы один обновляемый или удаляемый реквизит.");

            Updates = updates;
            Deletes = deletes;
        }

        public Portal.Common.RequisitesBase Updates
        {
            get => updatesProp;
            set
            {
                // Null is replaced by an empty set, so Updates is never null after any assignment.
                updatesProp = value ?? new Portal.Common.RequisitesBase();
            }
        }

        public IList<string> Deletes { get; set; }

        public IEnumerable<string> GetAllRequisiteNames()
        {
            var updateNames = Updates?.Keys ?? Enumerable.Empty<string>();
            var deleteNames = Deletes ?? Enumerable.Empty<string>();
            // Update names come first, then delete names; a name present in both appears twice.
            return updateNames.Concat(deleteNames);
        }
    }
}
