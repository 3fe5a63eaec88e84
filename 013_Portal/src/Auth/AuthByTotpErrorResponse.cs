/*
 * Extends ErrorResponse with CredentialGuardInfo for failed TOTP authentication.
 */
using Portal.Common;

namespace Portal.Auth
{
    public class AuthByTotpErrorResponse : ErrorResponse
    {
        public CredentialGuardInfo CredentialGuardInfo { get; set; }
    }
}
