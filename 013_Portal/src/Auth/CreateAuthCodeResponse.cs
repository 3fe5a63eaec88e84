/*
 * Holds one settable Code string returned for a code request.
 */
namespace Portal.Auth
{
    public class CreateAuthCodeResponse
    {
        public string Code { get; set; }
    }
}
