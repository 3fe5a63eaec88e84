/*
 * Result of creating a single invite. It extends OperationResult with the CreateInviteResponse on
 * success and the conflicted invite ids on a service error. The static methods build success with
 * or without a body, a service error with optional conflicted ids, and other failures. The
 * response is stored only by the success overload that takes one. Reading it runs the base
 * EnsureSuccess check first.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Portal.Common;
using Portal.DataModel.Invites;

namespace Portal.ClientEx.Invites
{
    public class CreateInviteResult : OperationResult
    {
        [CanBeNull]
        public IList<Guid> ConflictedInvitesIds { get; }
        private readonly CreateInviteResponse response;


        internal CreateInviteResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages,
                                    CreateInviteResponse response,
                                    [CanBeNull] IList<Guid> conflictedInvitesIds = null)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            // The null-coalescing fallback guarantees a non-null list. This property is assigned
            // nowhere else, so consumers never see null despite the CanBeNull attribute.
            ConflictedInvitesIds = conflictedInvitesIds ?? new List<Guid>(0);
        }

        public static CreateInviteResult CreateSuccessful(int responseCode)
        {
            // Success without a body: Response yields null even after the success check.
            return new CreateInviteResult(OperationStatus.Success, responseCode, default, default, null);
        }

        public static CreateInviteResult CreateSuccessful(int responseCode, CreateInviteResponse response)
        {
            return new CreateInviteResult(OperationStatus.Success, responseCode, default, default, response);
        }

        public static CreateInviteResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages,
                                                            [CanBeNull]IList<Guid> conflictedInvites = null)
        {
            // Error results store no response, only the code, error status, messages and any
            // conflicted ids.
            return new CreateInviteResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null, conflictedInvites);
        }

        public static CreateInviteResult CreateError(OperationStatus status, int? responseCode = default)
        {
            return new CreateInviteResult(status, responseCode, default, default, null);
        }

        public CreateInviteResponse Response
        {
            get
            {
                // The base success check runs before the stored response is returned. On failure
                // results that value is null anyway.
                EnsureSuccess();
                return response;
            }
        }
    }
}
