/*
 * Serves as the single entry point to many Portal service clients, creating each one on first
 * access and caching it in a field. All of them share one ClientSettings, which is either built
 * lazily from credentials or supplied directly. Each client receives cluster client factories from
 * the abstract GetFactory, which subclasses implement per ServiceType. The authentication provider
 * inside those settings is chosen on first use: login and password when both are present,
 * otherwise the API key. Some clients are exposed both publicly and through ICorePortalClient, and
 * both views share the same cached instance.
 */
using System;
using JetBrains.Annotations;
using Portal.Addresses;
using Portal.ApiKeys;
using Portal.Auth;
using Portal.Authorizator;
using Portal.BillingAccounts;
using Portal.Cerberus;
using Portal.Certificates;
using Portal.ClientEx.Addresses;
using Portal.ClientEx.ApiKeys.Core;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient.Core;
using Portal.ClientEx.Fias;
using Portal.ClientEx.Heracles;
using Portal.ClientEx.Invites;
using Portal.ClientEx.Invites.Core;
using Portal.ClientEx.Permissions;
using Portal.ClientEx.Requisites.Core;
using Portal.Requisites;
using Vostok.Logging.Abstractions;
using IPermissionsClient = Portal.ClientEx.Permissions.IPermissionsClient;
using PermissionsClient = Portal.ClientEx.Permissions.PermissionsClient;

namespace Portal.Common
{
    /// <summary>
    /// Кор клиента к порталу ENT-значимой функциональности
    /// </summary>
    public abstract class PortalClientCore : IPortalClient, ICorePortalClient
    {
        /// <summary>
        /// Lazy, so building the settings waits until the first member that needs Settings is used
        /// rather than running inside the constructor. That build includes choosing the auth
        /// provider and calling GetFactory.
        /// </summary>
        private readonly Lazy<ClientSettings> settings;
        /// <summary>
        /// When true, Enigma gets no EnigmaPublic factory, and the flag is passed on to the Enigma
        /// client.
        /// </summary>
        private readonly bool useLegacyEnigma;

        private IAccountsClient accountsClient;
        private IAddressesCilent addressesClient;
        private IAuthClient authClient;
        private IAuthorizatorClient authorizatorClient;
        private IBillingAccountClient billingAccountClient;
        private ICerberusClient cerberusClient;
        private ICertificatesClient certificatesClient;
        private Enigma.Client.IEnigmaClient enigmaClient;
        private IFiasClient fiasClient;
        private IHeraclesClient heraclesClient;
        private InvitesClient invitesClient;
        private IMasterApiKeyClient masterApiKeyClient;
        private PermissionsClient permissionsClient;
        private IPredictorClient predictorClient;
        private RequisitesClient requisitesClient;
        private IScenariosClient scenariosClient;
        private ICoreApiKeyClient coreApiKeyClient;

        /// <summary>
        /// Supplies the cluster client factory for one service; every sub-client and the login auth
        /// provider obtain their factories here.
        /// </summary>
        protected abstract IClusterClientFactory GetFactory(ServiceType type, ILog log);

        internal PortalClientCore(
            [NotNull] PortalCredentials portalCredentials,
            [CanBeNull] ILog log,
            [CanBeNull] UnderlyingClientSettings underlyingClientSettings = null,
            TimeSpan? defaultTimeout = null,
            bool useLegacyEnigma = false
        )
        {
            // ChooseAuthProvider runs inside the lazy factory, so a null portalCredentials throws
            // ArgumentNullException at the first Settings access, not here.
            settings = new Lazy<ClientSettings>(() => new ClientSettings(ChooseAuthProvider(portalCredentials, log, underlyingClientSettings, defaultTimeout), log, underlyingClientSettings, defaultTimeout));
            this.useLegacyEnigma = useLegacyEnigma;
        }

        internal PortalClientCore(
            [NotNull] ClientSettings settings,
            bool useLegacyEnigma = false)
        {
            // Settings given directly skip ChooseAuthProvider, and their own AuthProvider is used
            // unchanged.
            this.settings = new Lazy<ClientSettings>(() => settings);
            this.useLegacyEnigma = useLegacyEnigma;
        }

        /// <summary>
        /// Reading this forces the settings to be created.
        /// </summary>
        public IAuthenticationProvider AuthenticationProvider => Settings.AuthProvider;

        public IAddressesCilent Addresses => addressesClient ?? (addressesClient = new Addresses.AddressesClient(Settings, GetFactory(ServiceType.Addresses, Settings.VostokLog)));

        public IFiasClient Fias => fiasClient ?? (fiasClient = new FiasClient(Settings, GetFactory(ServiceType.Fias, Settings.VostokLog)));

        /// <summary>
        /// Shares requisitesClient with ICorePortalClient.Requisites, so whichever is read first
        /// creates the instance that both return.
        /// </summary>
        public IRequisitesClient Requisites => requisitesClient ?? (requisitesClient = new RequisitesClient(Settings, GetFactory(ServiceType.Requisites, Settings.VostokLog), GetFactory(ServiceType.Events, Settings.VostokLog)));

        ICoreRequisitesClient ICorePortalClient.Requisites => requisitesClient ?? (requisitesClient = new RequisitesClient(Settings, GetFactory(ServiceType.Requisites, Settings.VostokLog), GetFactory(ServiceType.Events, Settings.VostokLog)));

        public ICertificatesClient Certificates => certificatesClient ?? (certificatesClient = new CertificatesClient(Settings, GetFactory(ServiceType.Certificates, Settings.VostokLog), GetFactory(ServiceType.Events, Settings.VostokLog)));

        /// <summary>
        /// Auth pairs the Auth factory with the Sessions factory, the same pair that
        /// ChooseAuthProvider uses for login authentication.
        /// </summary>
        public IAuthClient Auth => authClient ?? (authClient = new AuthClient(Settings, GetFactory(ServiceType.Auth, Settings.VostokLog), GetFactory(ServiceType.Sessions, Settings.VostokLog)));

        public IAuthorizatorClient Authorizator => authorizatorClient ?? (authorizatorClient = new AuthorizatorClient(Settings, GetFactory(ServiceType.Authorizator, Settings.VostokLog), GetFactory(ServiceType.Events, Settings.VostokLog)));

        /// <summary>
        /// Accounts and BillingAccount are separate clients built from the same BillingAccounts and
        /// Events factories, with null as the last argument.
        /// </summary>
        public IAccountsClient Accounts => accountsClient ?? (accountsClient = new AccountsClient(Settings, GetFactory(ServiceType.BillingAccounts, Settings.VostokLog), GetFactory(ServiceType.Events, Settings.VostokLog), null));

        public IBillingAccountClient BillingAccount => billingAccountClient ?? (billingAccountClient = new BillingAccountClient(Settings, GetFactory(ServiceType.BillingAccounts, Settings.VostokLog), GetFactory(ServiceType.Events, Settings.VostokLog), null));

        /// <summary>
        /// Built from the Requisites and Certificates properties, so reading Scenarios first also
        /// creates and caches those two clients.
        /// </summary>
        public IScenariosClient Scenarios => scenariosClient ?? (scenariosClient = new ScenariosClient(Settings, Requisites, Certificates));

        public IPermissionsClient Permissions => permissionsClient ?? (permissionsClient = new PermissionsClient(Settings, GetFactory(ServiceType.Permissions, Settings.VostokLog), GetFactory(ServiceType.Events, Settings.VostokLog)));

        public IPredictorClient Predictor => predictorClient ?? (predictorClient = new PredictorClient(Settings, GetFactory(ServiceType.Predictor, Settings.VostokLog)));

        public IMasterApiKeyClient ApiKeyClient
        {
            get
            {
                if (masterApiKeyClient == null)
                {
                    // The caching wrapper is applied once, and only when ApiKeyCacheSettings is
                    // not null; otherwise the plain client is cached.
                    IMasterApiKeyClient client = new MasterApiKeyClient(Settings, GetFactory(ServiceType.ApiKeyResolver, Settings.VostokLog));
                    var cacheSettings = settings.Value.ApiKeyCacheSettings;
                    if (cacheSettings != null)
                        client = client.WithApiKeyClientCaching(cacheSettings);
                    masterApiKeyClient = client;
                }
                return masterApiKeyClient;
            }
        }

        /// <summary>
        /// Casts the public client with as. If the cached client, possibly the caching wrapper,
        /// does not implement ICoreApiKeyClient, null is stored and the cast is retried on each
        /// read.
        /// </summary>
        ICoreApiKeyClient ICorePortalClient.ApiKeyClient => coreApiKeyClient = coreApiKeyClient ?? ApiKeyClient as ICoreApiKeyClient;

        public ICerberusClient Cerberus => cerberusClient ?? (cerberusClient = new CerberusClient(Settings, GetFactory(ServiceType.Cerberus, Settings.VostokLog)));

        /// <summary>
        /// Фасад к системе ключей к сервисам и их "шифрования" с помощью "сундуков"
        /// </summary>
        public Enigma.Client.IEnigmaClient Enigma => enigmaClient ?? (enigmaClient = new Enigma.Client.EnigmaClient(Settings, GetFactory(ServiceType.Enigma, Settings.VostokLog), useLegacyEnigma ? null : GetFactory(ServiceType.EnigmaPublic, Settings.VostokLog), useLegacyEnigma));

        /// <summary>
        /// Invites shares its instance the same way Requisites does: both interface views return
        /// the one invitesClient.
        /// </summary>
        public IInvitesClient Invites => invitesClient ?? (invitesClient = new InvitesClient(Settings, GetFactory(ServiceType.Invites, Settings.VostokLog)));

        ICoreInvitesClient ICorePortalClient.Invites => invitesClient ?? (invitesClient = new InvitesClient(Settings, GetFactory(ServiceType.Invites, Settings.VostokLog)));

        public IHeraclesClient Heracles => heraclesClient ?? (heraclesClient = new HeraclesClient(Settings, GetFactory(ServiceType.Heracles, Settings.VostokLog)));

        private ClientSettings Settings => settings.Value;

        private IAuthenticationProvider ChooseAuthProvider(
            PortalCredentials portalCredentials,
            ILog log,
            UnderlyingClientSettings underlyingClientSettings = null,
            TimeSpan? defaultTimeout = null)
        {
            // This check runs when Settings is first built, because this method is called only
            // from the lazy factory.
            if (portalCredentials == null)
                throw new ArgumentNullException(nameof(portalCredentials));
            // Either part missing or empty selects the API key. For example, login "user" with an
            // empty password still authenticates with ApiKey.
            if (string.IsNullOrEmpty(portalCredentials.Login) || string.IsNullOrEmpty(portalCredentials.Password))
                return new ApiKeyAuthenticationProvider(portalCredentials.ApiKey);
            // Uses the log argument instead of Settings.VostokLog, because Settings is still being
            // created at this point.
            var authClusterClientFactory = GetFactory(ServiceType.Auth, log);
            var sessionClusterClientFactory = GetFactory(ServiceType.Sessions, log);
            return new LoginAndPasswordAuthenticationProvider(portalCredentials, log, authClusterClientFactory, sessionClusterClientFactory, defaultTimeout, underlyingClientSettings);
        }
    }
}
