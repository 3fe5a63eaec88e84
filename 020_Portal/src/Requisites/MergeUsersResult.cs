/*
 * Represents the outcome of a user merge call, following the same pattern as the organization
 * merge result but exposing conflicts as UsersMergeConflicts with a UserConflicts member. The
 * private constructor forces creation through the static factories, which fix the status: Success
 * for CreateSuccessful, ServiceError for CreateConflict and CreateServiceError, and the caller's
 * own status for CreateError.
 */
using System.Linq;
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Requisites
{
    public sealed class MergeUsersResult : OperationResult
    {
        private MergeUsersResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages, EntityMergeConflicts conflicts)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            if (conflicts != null)
            {
                Conflicts = new UsersMergeConflicts
                {
                    UserConflicts = conflicts.EntityConflicts,
                    RepresentativeConflicts = conflicts.RepresentativeConflicts?.SelectMany(x => x.ConflictedRequisites).ToList(),
                    RepresentativeConflictsEx = conflicts.RepresentativeConflicts
                };
            }
         }

        public static MergeUsersResult CreateSuccessful(int responseCode)
        {
            return new MergeUsersResult(OperationStatus.Success, responseCode, null, null, null);
        }

        /// <summary>
        /// The only factory that passes conflict data; it reports a service error with
        /// ErrorStatus.MergeConflict.
        /// </summary>
        public static MergeUsersResult CreateConflict(int responseCode, IList<string> errorMessages, EntityMergeConflicts conflicts)
        {
            return new MergeUsersResult(OperationStatus.ServiceError, responseCode, ErrorStatus.MergeConflict, errorMessages, conflicts);
        }

        public static MergeUsersResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return new MergeUsersResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null);
        }

        public static MergeUsersResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return new MergeUsersResult(status, responseCode, null, null, null);
        }

        /// <summary>
        /// Null unless the result was built by CreateConflict with non-null conflicts.
        /// </summary>
        public UsersMergeConflicts Conflicts { get; }
    }
}
