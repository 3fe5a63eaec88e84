/*
 * Holds one settable Sid string, with no checks.
 */
namespace Portal.Auth
{
    public class CreateAuthCodeRequest
    {
        public string Sid { get; set; }
    }
}
