/*
 * Returns a Sid, a refresh token and multi-factor requirements as settable properties.
 */
namespace Portal.Auth
{
    public class BypassFirstFactorResponse
    {
        public string Sid { get; set; }
        public string RefreshToken { get; set; }
        public MultiFactorRequirements MultiFactor { get; set; }
    }
}
