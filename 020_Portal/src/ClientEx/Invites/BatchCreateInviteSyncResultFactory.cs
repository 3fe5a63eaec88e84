/*
 * Adapts BatchCreateInviteSyncResult's static constructors to IResultFactory through one shared,
 * stateless Instance, so generic sending code can produce typed failure results.
 * CreateServiceError here passes no conflicted ids, so results made this way always get an empty
 * ConflictedInvitesIds list.
 */
using System.Collections.Generic;

using Portal.Common;

namespace Portal.ClientEx.Invites
{
    public class BatchCreateInviteSyncResultFactory : IResultFactory<BatchCreateInviteSyncResult>
    {
        public static readonly BatchCreateInviteSyncResultFactory Instance = new BatchCreateInviteSyncResultFactory();
        public BatchCreateInviteSyncResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return BatchCreateInviteSyncResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public BatchCreateInviteSyncResult CreateError(OperationStatus status, int? responseCode = default)
        {
            return BatchCreateInviteSyncResult.CreateError(status, responseCode);
        }
    }
}
