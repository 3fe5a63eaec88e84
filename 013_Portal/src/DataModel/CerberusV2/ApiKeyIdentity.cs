/*
 * Subject identity carrying an API key string exactly as given; its Type is fixed to
 * IdentityType.ApiKey.
 */
namespace Portal.DataModel.CerberusV2
{
    public class ApiKeyIdentity : ISubjectIdentity
    {
        public ApiKeyIdentity(string apiKey)
        {
            ApiKey = apiKey;
        }

        public IdentityType Type => IdentityType.ApiKey;

        public string ApiKey { get; }
    }
}
