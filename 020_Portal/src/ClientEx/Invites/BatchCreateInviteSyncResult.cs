/*
 * Result of a synchronous batch invite creation. It extends OperationResult with the parsed
 * response on success and the conflicting invite ids on a service error. The static methods cover
 * success with or without a body, a service error with optional conflicted ids, and any other
 * failure status. Only the success variant with a body stores a response. Reading Response goes
 * through the base EnsureSuccess check first.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Portal.Common;
using Portal.DataModel.Invites;

namespace Portal.ClientEx.Invites
{
    public class BatchCreateInviteSyncResult : OperationResult
    {
        [CanBeNull]
        public IList<Guid> ConflictedInvitesIds { get; }
        private readonly BatchCreateInviteSyncResponse response;

        internal BatchCreateInviteSyncResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages,
                                             BatchCreateInviteSyncResponse response, [CanBeNull]IList<Guid> conflictedInvitesIds = null)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            // A null list is replaced with an empty one. Because the property is set only here,
            // callers always see a list, even though it is marked CanBeNull.
            ConflictedInvitesIds = conflictedInvitesIds ?? new List<Guid>(0);
        }

        public static BatchCreateInviteSyncResult CreateSuccessful(int responseCode)
        {
            // Success without a body: Response returns null even though the status is Success.
            return new BatchCreateInviteSyncResult(OperationStatus.Success, responseCode, default, default, null);
        }

        public static BatchCreateInviteSyncResult CreateSuccessful(int responseCode, BatchCreateInviteSyncResponse response)
        {
            return new BatchCreateInviteSyncResult(OperationStatus.Success, responseCode, default, default, response);
        }

        public static BatchCreateInviteSyncResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages, [CanBeNull]IList<Guid> conflictedInvites = null)
        {
            // The response is null on every error path; only the conflicted ids and error details
            // are kept.
            return new BatchCreateInviteSyncResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null, conflictedInvites);
        }

        public static BatchCreateInviteSyncResult CreateError(OperationStatus status, int? responseCode = default)
        {
            return new BatchCreateInviteSyncResult(status, responseCode, default, default, null);
        }

        public BatchCreateInviteSyncResponse Response
        {
            get
            {
                // Access is gated by the base class's success check. For results built by the
                // error methods, the stored value is null.
                EnsureSuccess();
                return response;
            }
        }
    }
}
