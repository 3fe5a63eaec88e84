/*
 * Represents the outcome of an organization merge call as an OperationResult, and can only be
 * built through its static factories because the constructor is private. Each factory fixes the
 * status: CreateSuccessful gives Success, CreateConflict and CreateServiceError give ServiceError,
 * and CreateError passes on whatever status the caller chooses. Only CreateConflict forwards merge
 * conflict data, which the constructor reshapes into Conflicts; the other factories pass null and
 * leave Conflicts null.
 */
using System.Linq;
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Requisites
{
    public sealed class MergeOrganizationsResult : OperationResult
    {
        private MergeOrganizationsResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string>? serviceErrorMessages, EntityMergeConflicts? conflicts)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            if (conflicts != null)
            {
                Conflicts = new OrganizationsMergeConflicts
                {
                    OrganizationConflicts = conflicts.EntityConflicts,
                    RepresentativeConflicts = conflicts.RepresentativeConflicts?.SelectMany(x => x.ConflictedRequisites).ToList(),
                    RepresentativeConflictsEx = conflicts.RepresentativeConflicts
                };
            }
        }

        public static MergeOrganizationsResult CreateSuccessful(int responseCode)
        {
            return new MergeOrganizationsResult(OperationStatus.Success, responseCode, null, null, null);
        }

        /// <summary>
        /// A conflict is reported as a service error with ErrorStatus.MergeConflict and is the only
        /// outcome that carries conflict details.
        /// </summary>
        public static MergeOrganizationsResult CreateConflict(int responseCode, IList<string>? errorMessages, EntityMergeConflicts? conflicts)
        {
            return new MergeOrganizationsResult(OperationStatus.ServiceError, responseCode, ErrorStatus.MergeConflict, errorMessages, conflicts);
        }

        public static MergeOrganizationsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string>? errorMessages)
        {
            return new MergeOrganizationsResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null);
        }

        public static MergeOrganizationsResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return new MergeOrganizationsResult(status, responseCode, null, null, null);
        }

        public OrganizationsMergeConflicts? Conflicts { get; }
    }
}
