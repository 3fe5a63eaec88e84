/*
 * Holds one settable Code string to be resolved.
 */
namespace Portal.Auth
{
    public class ResolveAuthCodeRequest
    {
        public string Code { get; set; }
    }
}
