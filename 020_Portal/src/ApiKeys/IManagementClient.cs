/*
 * Groups the key, client, claim and scope management sub-clients in one place.
 */
namespace Portal.ApiKeys
{
    public interface IManagementClient
    {
        IApiKeysClient ApiKeys { get; }

        IClientsClient Clients { get; }

        IClaimsClient Claims { get; }

        IScopesClient Scopes { get; }
    }
}
