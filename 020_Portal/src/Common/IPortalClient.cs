/*
 * Entry point of the portal client, with one property per service area. The areas run from
 * addresses, requisites and certificates to auth, accounts, billing, permissions, API keys and
 * invites, and each property returns that area's client interface. AuthenticationProvider sits
 * alongside them, exposing the provider that supplies an API key and a session id.
 */
using Portal.Addresses;
using Portal.ApiKeys;
using Portal.Auth;
using Portal.Authorizator;
using Portal.BillingAccounts;
using Portal.Cerberus;
using Portal.Certificates;
using Portal.ClientEx.Addresses;
using Portal.ClientEx.Fias;
using Portal.ClientEx.Heracles;
using Portal.ClientEx.Invites;
using Portal.ClientEx.Permissions;
using Portal.Requisites;

namespace Portal.Common
{
    public interface IPortalClient
    {
        IAuthenticationProvider AuthenticationProvider { get; }
        IAddressesCilent Addresses { get; }
        IFiasClient Fias { get; }
        IRequisitesClient Requisites { get; }
        ICertificatesClient Certificates { get; }
        IAuthClient Auth { get; }
        IAuthorizatorClient Authorizator { get; }
        IAccountsClient Accounts { get; }
        IBillingAccountClient BillingAccount { get; }
        IScenariosClient Scenarios { get; }
        ClientEx.Permissions.IPermissionsClient Permissions { get; }
        IPredictorClient Predictor { get; }
        IMasterApiKeyClient ApiKeyClient { get; }
        ICerberusClient Cerberus { get; }
        Enigma.Client.IEnigmaClient Enigma { get; }
        IInvitesClient Invites { get; }
        IHeraclesClient Heracles { get; }
    }
}
