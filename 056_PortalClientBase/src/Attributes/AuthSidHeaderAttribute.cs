/*
 * Marks a property for the Authorization header, with "auth.sid" stored as its Prefix.
 */
namespace Portal.Client.Base.Attributes
{
    public sealed class AuthSidHeaderAttribute : AuthorizationHeaderAttribute
    {
        public AuthSidHeaderAttribute() : base("auth.sid")
        {
        }
    }
}
