/*
 * Sends Addresses service calls through a cluster client. Each public method has the request
 * factory build a message from its argument and hands it to the shared sender, which returns an
 * OperationResult of the expected type. The constructor connects the factory to the settings' auth
 * provider. It gives the sender a cluster client factory, a response handler for
 * ServiceType.Addresses, the default timeout and the log. Lookup, suggest, verify and decode calls
 * use RequestStrategy.Forking3, while the two resolve calls use Forking2. The per-call timeout
 * reaches the sender unchanged, so a null leaves the choice to the sender.
 */
using Portal.Common;
using Portal.ClientEx.Addresses;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.DataModel;
using Vostok.Logging.Abstractions;

namespace Portal.Addresses;

public class AddressesClient: IAddressesCilent
{
    private readonly IAddressesRequestsFactory factory;
    private readonly ILog log;
    private readonly IClusterClientRequestSender sender;

    /// <summary>
    /// Internal, so instances are created only inside this assembly. Settings are checked first
    /// because every field below is read from them. A null UnderlyingClientSettings passes a null
    /// setup to the sender instead of failing.
    /// </summary>
    internal AddressesClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
    {            
        if (settings == null)
        {
            throw new ArgumentNullException(nameof(settings));
        }

        log = settings.VostokLog;
        factory = new AddressesRequestFactory(settings.AuthProvider);
        sender = new ClusterClientRequestSender(
            clusterClientFactory, 
            ServiceResponseHandlerFactory.HandlerFor(ServiceType.Addresses),
            settings.DefaultTimeout,
            log,
            settings.UnderlyingClientSettings?.ToClusterClientSetup()
        );
    }
    
    public Task<OperationResult<Country[]>>GetCountriesAsync(CountriesRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.CountriesRequest(request);
        return sender.SendAsync<Country[]>(requestMessage, RequestStrategy.Forking3, log, timeout);
    }

    public Task<OperationResult<Address[]>> SuggestByFiasAsync(SuggestByFiasRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.SuggestByFiasRequest(request);
        return sender.SendAsync<Address[]>(requestMessage, RequestStrategy.Forking3, log, timeout);
    }

    public Task<OperationResult<VerificationResult>> VerifyAsync(VerificationRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.VerificationRequest(request);
        return sender.SendAsync<VerificationResult>(requestMessage, RequestStrategy.Forking3, log, timeout);
    }

    public Task<OperationResult<VerificationResult[]>> VerifyPackAsync(VerificationPackRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.VerificationPackRequest(request);
        return sender.SendAsync<VerificationResult[]>(requestMessage, RequestStrategy.Forking3, log, timeout);
    }


    /// <summary>
    /// Takes a bare Guid instead of a request object, and the factory turns it into the message.
    /// </summary>
    public Task<OperationResult<Address>> DecodeByAoIdAsync(Guid aoid, TimeSpan? timeout = null)
    {
        var requestMessage = factory.DecodeByAoIdRequest(aoid);
        return sender.SendAsync<Address>(requestMessage, RequestStrategy.Forking3, log, timeout);
    }

    public Task<OperationResult<Address>> DecodeByFiasAsync(DecodeByFiasRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.DecodeByFiasRequest(request);
        return sender.SendAsync<Address>(requestMessage, RequestStrategy.Forking3, log, timeout);
    }

    public Task<OperationResult<Address[]>> DecodeByFiasPackAsync(DecodeByFiasPackRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.DecodeByFiasPackRequest(request);
        return sender.SendAsync<Address[]>(requestMessage, RequestStrategy.Forking3, log, timeout);
    }


    /// <summary>
    /// Resolve and its batch form below send with Forking2 instead of the Forking3 used by every
    /// other method here.
    /// </summary>
    public Task<OperationResult<ResolveResult>> ResolveAsync(ResolveRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.ResolveRequest(request);
        return sender.SendAsync<ResolveResult>(requestMessage, RequestStrategy.Forking2, log, timeout);
    }

    public Task<OperationResult<ResolveResult[]>> ResolvePackAsync(ResolvePackRequest request, TimeSpan? timeout = null)
    {
        var requestMessage = factory.ResolvePackRequest(request);
        return sender.SendAsync<ResolveResult[]>(requestMessage, RequestStrategy.Forking2, log, timeout);
    }
}
