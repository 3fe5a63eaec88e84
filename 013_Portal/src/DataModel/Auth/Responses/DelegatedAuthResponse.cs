/*
 * Returns the key produced by delegated authentication as a public field.
 */
namespace Portal.DataModel.Auth.Responses
{
    public class DelegatedAuthResponse
    {
        public string Key;
    }
}
