/*
 * Subject identity holding a session id string as given, with Type fixed to IdentityType.AuthSid;
 * nothing is validated.
 */
using Portal.DataModel.CerberusV2;

namespace Portal.DataModel.CerberusV2
{
    public class AuthSidIdentity : ISubjectIdentity
    {
        public AuthSidIdentity(string sessionId)
        {
            SessionId = sessionId;
        }

        public string SessionId { get; }

        public IdentityType Type => IdentityType.AuthSid;
    }
}
