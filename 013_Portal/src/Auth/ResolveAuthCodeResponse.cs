/*
 * Holds the Sid and RefreshToken strings returned when a code is resolved.
 */
namespace Portal.Auth
{
    public class ResolveAuthCodeResponse
    {
        public string Sid { get; set; }
        public string RefreshToken { get; set; }
    }
}
