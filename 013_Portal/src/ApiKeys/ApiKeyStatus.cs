/*
 * Two states of an API key: Active, the default 0, or Revoked.
 */
namespace Portal.ApiKeys
{
    public enum ApiKeyStatus
    {
        Active,
        Revoked
    }
}
