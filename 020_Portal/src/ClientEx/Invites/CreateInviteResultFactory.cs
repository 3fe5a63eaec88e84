/*
 * Gives generic sending code a shared, stateless IResultFactory for CreateInviteResult by
 * delegating to its static constructors. Service errors created here carry no conflicted ids, so
 * ConflictedInvitesIds comes back as an empty list.
 */
using System.Collections.Generic;

using Portal.Common;

namespace Portal.ClientEx.Invites
{
    public class CreateInviteResultFactory : IResultFactory<CreateInviteResult>
    {
        public static readonly CreateInviteResultFactory Instance = new CreateInviteResultFactory();
        
        public CreateInviteResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return CreateInviteResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public CreateInviteResult CreateError(OperationStatus status, int? responseCode = default)
        {
            return CreateInviteResult.CreateError(status, responseCode);
        }
    }
}
