/*
 * Data returned to start a passkey sign-in: the challenge, relying party id, timeout, user
 * verification mode and the credentials that may be used.
 */
using Portal.Auth;
using System.Collections.Generic;

namespace Portal.DataModel.Auth.Responses
{
    public class AuthByPasskeyResponse
    {
        public string Challenge { get; set; }

        public string RpId { get; set; }
        
        public ulong Timeout { get; set; }
        
        public string UserVerification { get; set; }

        public IEnumerable<PublicKeyCredentialDescriptor> AllowCredentials { get; set; }
    }
}
