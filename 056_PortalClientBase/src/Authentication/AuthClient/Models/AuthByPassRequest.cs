/*
 * Password authentication request: the login goes as the "login" query parameter and the password
 * is marked as the body.
 */
using Portal.Client.Base.Attributes;

namespace Portal.Client.Base.Authentication.AuthClient.Models
{
    internal class AuthByPassRequest
    {
        [Query(Name = "login")]
        public string Login { get; set; }

        [Body]
        public string Password { get; set; }
    }
}
