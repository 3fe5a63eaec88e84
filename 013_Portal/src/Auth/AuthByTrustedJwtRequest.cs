/*
 * Carries a single settable Token string, with no validation.
 */
namespace Portal.Auth
{
    public class AuthByTrustedJwtRequest
    {
        /// <summary>
        /// Токен.
        /// </summary>
        public string Token { get; set; }
    }
}
