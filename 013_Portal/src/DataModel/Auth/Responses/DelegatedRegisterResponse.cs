/*
 * Returns the key produced by delegated registration as a property.
 */
namespace Portal.DataModel.Auth.Responses
{
    public class DelegatedRegisterResponse
    {
        public string Key { get; set; }
    }
}
