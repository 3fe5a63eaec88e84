/*
 * Session result; MultiFactor starts as a fresh MultiFactorRequirements, so it is non-null unless
 * later set to null.
 */
namespace Portal.Auth
{
    public class SessionResponse
    {
        public string Sid { get; set; }
        public string RefreshToken { get; set; }
        public string SecondFactorBypassToken { get; set; }
        public MultiFactorRequirements MultiFactor { get; set; } = new MultiFactorRequirements();

        public SessionResponse()
        {
        }
    }
}
