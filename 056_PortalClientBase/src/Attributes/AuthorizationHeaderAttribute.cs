/*
 * Header attribute fixed to the "Authorization" header name, whose constructor argument becomes
 * the Prefix.
 */
namespace Portal.Client.Base.Attributes
{
    public class AuthorizationHeaderAttribute : HeaderAttribute
    {
        public AuthorizationHeaderAttribute(string scheme) : base("Authorization")
        {
            Prefix = scheme;
        }
    }
}
