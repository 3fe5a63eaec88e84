/*
 * Authorization header attribute whose Prefix is the scheme "bearer".
 */
namespace Portal.Client.Base.Attributes
{
    public sealed class BearerTokenHeaderAttribute : AuthorizationHeaderAttribute
    {
        public BearerTokenHeaderAttribute() : base("bearer")
        {
        }
    }
}
