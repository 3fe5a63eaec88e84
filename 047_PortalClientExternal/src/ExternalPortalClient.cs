using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Vostok.Clusterclient.Core;
using Vostok.Logging.Abstractions;

namespace Portal.Client.External;

/// <summary>
/// Клиент для работы с Порталом в качестве внешней системы
/// </summary>
public class ExternalPortalClient : PortalClientCore
{
    private readonly string alwissUri;

    /// <summary>
    /// Создает ExternalPortalClient с дефолтными настройками
    /// </summary>
    public ExternalPortalClient(PortalCredentials portalCredentials, ILog log, string alwissUri)
        : base(portalCredentials, log)
    {
        this.alwissUri = alwissUri;
    }

    /// <summary>
    /// Создает клиент с заданными настройками
    /// </summary>
    public ExternalPortalClient([NotNull] ClientSettings settings, string alwissUri)
        : base(settings, false)
    {
        this.alwissUri = alwissUri;
    }

    /// <summary>
    /// Each service type gets its own provider built from the same gateway address, so one client
    /// can reach several services through it.
    /// </summary>
    protected override IClusterClientFactory GetFactory(ServiceType type, ILog log)
        => new ExternalClusterClientFactory(new AlwissClusterProvider(alwissUri, type, log));
}

/// <summary>
/// Gateway addresses for the test, production and partner environments; pass one of them as the
/// gateway address argument.
/// </summary>
public static class AlwissUri
{
    public const string Test = "https://api-test.example/alwiss/portalclient/test";
    public const string Prod = "https://api.example/alwiss/portalclient/prod";
    public const string Partners = "https://api-partner.example/alwiss/portalclient/partner";
}
