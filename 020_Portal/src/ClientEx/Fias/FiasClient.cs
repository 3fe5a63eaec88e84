/*
 * Sends typed requests to the Fias service through a cluster client. Each public method asks the
 * shared FiasRequestFactory to build a request from its argument. It then passes that request to
 * the shared sender with RequestStrategy.Forking3, the client's log and the caller's optional
 * timeout. It returns the sender's task of an OperationResult typed to the expected response. The
 * factory, sender and log are set once in the constructor and are read-only afterwards, so the
 * methods can be called in any order. No method awaits or inspects the result; each returns the
 * sender's task as it is.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Fias.Entities;
using Portal.DataModel.Fias.Entitites;
using Portal.DataModel.Fias.Requests;
using Portal.DataModel.Fias.Responses;
using Vostok.Logging.Abstractions;
using HouseInfo = Portal.DataModel.Fias.Entitites.HouseInfo;
using VerificationResult = Portal.DataModel.Fias.Responses.VerificationResult;

namespace Portal.ClientEx.Fias
{
    /// <summary>
    /// Implements IFiasClient; because the constructor is internal, only code inside this assembly
    /// can create instances.
    /// </summary>
    public class FiasClient : IFiasClient
    {
        /// <summary>
        /// Log taken from settings.VostokLog. The same instance goes to the sender at construction
        /// and again with every call.
        /// </summary>
        private readonly ILog log;
        /// <summary>
        /// Does the actual sending. Its response handling is fixed to the Fias service type at
        /// construction.
        /// </summary>
        private readonly IClusterClientRequestSender sender;
        /// <summary>
        /// Created once with settings.AuthProvider. Every request built by the methods below comes
        /// from this one factory and its provider.
        /// </summary>
        private readonly FiasRequestFactory factory;

        internal FiasClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            // settings is the only argument checked here; clusterClientFactory is passed on to the
            // sender without a check.
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            log = settings.VostokLog;
            factory = new FiasRequestFactory(settings.AuthProvider);
            // If UnderlyingClientSettings is null, the ?. operator passes a null cluster setup
            // instead of throwing. settings.DefaultTimeout is stored in the sender, which also
            // receives a per-call timeout with each SendAsync.
            sender = new ClusterClientRequestSender(clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Fias),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// The method is not async, so an exception thrown while the factory builds the request
        /// reaches the caller directly and not through the returned task. The same holds for every
        /// method below.
        /// </summary>
        public Task<OperationResult<StructuredAddress>> GetAddressAsync(GetAddressRequest request, TimeSpan? timeout = null)
        {
            var req = factory.GetAddressRequest(request);
            // When the caller omits timeout, null goes to the sender unchanged. The default
            // timeout given at construction is held by the sender.
            return sender.SendAsync<StructuredAddress>(req, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Takes the same request type as GetAddressAsync but builds it with a different factory
        /// method. The response is read as a single StructuredAddress.
        /// </summary>
        public Task<OperationResult<StructuredAddress>> ResolveFiasId(GetAddressRequest request, TimeSpan? timeout = null)
        {
            var req = factory.ResolveFiasIdRequest(request);
            return sender.SendAsync<StructuredAddress>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<StructuredAddress>> GetAddressHistoricalSnapshotAsync(GetAddressHistoricalSnapshotRequest request, TimeSpan? timeout = null)
        {
            var req = factory.GetAddressHistoricalSnapshotRequest(request);
            return sender.SendAsync<StructuredAddress>(req, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// One request returns several addresses together in one array.
        /// </summary>
        public Task<OperationResult<StructuredAddress[]>> DecodeAOGuidsAsync(DecodeAOGuidsRequest request, TimeSpan? timeout = null)
        {
            var req = factory.DecodeAoGuidsRequest(request);
            return sender.SendAsync<StructuredAddress[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<HouseInfo>> GetHouseInfoAsync(GetHouseInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.GetHouseInfoRequest(request);
            return sender.SendAsync<HouseInfo>(req, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Shares GetHouseInfoRequest with GetHouseInfoAsync; only the factory method and the
        /// GarHouseInfo response type differ.
        /// </summary>
        public Task<OperationResult<GarHouseInfo>> GetGarHouseInfoAsync(GetHouseInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.GetGarHouseInfoRequest(request);
            return sender.SendAsync<GarHouseInfo>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<HouseExportResult>> ExportHousesAsync(HouseExportRequest request, TimeSpan? timeout = null)
        {
            var req = factory.ExportHouseRequest(request);
            return sender.SendAsync<HouseExportResult>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<StructuredAddress[]>> SearchStructuredAddressAsync(SearchStructuredAddressRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchStructuredAddressRequest(request);
            return sender.SendAsync<StructuredAddress[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<StructuredAddress[]>> SearchAddressByZipCodeAsync(SearchAddressesByZipCode request, TimeSpan? timeout = null)
        {
            var req = factory.SearchAddressByZipCodeRequest(request);
            return sender.SendAsync<StructuredAddress[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<StructuredAddress[]>> SearchAddressAsync(SearchAddressRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchAddressRequest(request);
            return sender.SendAsync<StructuredAddress[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<HouseInfo[]>> SearchHouseInfoAsync(SearchHouseInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchHouseInfoRequest(request);
            return sender.SendAsync<HouseInfo[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Same pairing as above: one SearchHouseInfoRequest, built by the Gar-specific factory
        /// method, yields an array of GarHouseInfo.
        /// </summary>
        public Task<OperationResult<GarHouseInfo[]>> SearchGarHouseInfoAsync(SearchHouseInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchGarHouseInfoRequest(request);
            return sender.SendAsync<GarHouseInfo[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<VerificationResult[]>> VerifyAsync(VerificationRequest request, TimeSpan? timeout = null)
        {
            var req = factory.VerifyRequest(request);
            return sender.SendAsync<VerificationResult[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<Country[]>> SearchCountryAsync(SearchCountryRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchCountryRequest(request);
            return sender.SendAsync<Country[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// The only call without a request argument; the factory builds the request from its own
        /// state alone.
        /// </summary>
        public Task<OperationResult<StructuredAddress[]>> GetRegionsAsync(TimeSpan? timeout = null)
        {
            var req = factory.GetRegionsRequest();
            return sender.SendAsync<StructuredAddress[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<ResolveResult[]>> ResolveAsync(ResolveRequest request, TimeSpan? timeout = null)
        {
            var req = factory.ResolveRequest(request);
            return sender.SendAsync<ResolveResult[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<HeuristicResolveResult[]>> HeuristicResolveAsync(HeuristicResolveRequest request, TimeSpan? timeout = null)
        {
            var req = factory.HeuristicResolveRequest(request);
            return sender.SendAsync<HeuristicResolveResult[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<BirthPlaceResult>> ParseBirthPlaceAsync(BirthPlaceRequest request, TimeSpan? timeout = null)
        {
            var req = factory.ParseBirthPlaceRequest(request);
            return sender.SendAsync<BirthPlaceResult>(req, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// The codes array goes to the factory as given; this method does no null or empty check.
        /// </summary>
        public Task<OperationResult<DecodeKladrCodesResult>> GetFiasCodesByKladrCodeAsync(string[] codes, TimeSpan? timeout = null)
        {
            var req = factory.GetFiasCodesByKladrCodeRequest(codes);
            return sender.SendAsync<DecodeKladrCodesResult>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<RoomInfo>> GetRoomInfoAsync(GetRoomInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.GetRoomInfoRequest(request);
            return sender.SendAsync<RoomInfo>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<RoomInfo[]>> SearchRoomInfoAsync(SearchRoomInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchRoomInfoRequest(request);
            return sender.SendAsync<RoomInfo[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<SteadInfo>> GetSteadInfoAsync(GetSteadInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.GetSteadInfoRequest(request);
            return sender.SendAsync<SteadInfo>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<SteadInfo[]>> SearchSteadInfoAsync(SearchSteadInfoRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchSteadInfoRequest(request);
            return sender.SendAsync<SteadInfo[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<SuggestedAddress[]>> SearchFullAddressAsync(SearchFullAddressRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchFullAddressRequest(request);
            return sender.SendAsync<SuggestedAddress[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<SuggestedAddress[]>> SearchStructuralFullAddressAsync(SearchStructuralFullAddressRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchStructuralFullAddressRequest(request);
            return sender.SendAsync<SuggestedAddress[]>(req, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// One call carries the whole batch, and the answer comes back as a single
        /// StructuralAdressesBatchResponse rather than an array.
        /// </summary>
        public Task<OperationResult<StructuralAdressesBatchResponse>> SearchStructuralAddressesBatchAsync(SearchStructuralAddressesBatchRequest request, TimeSpan? timeout = null)
        {
            var req = factory.SearchStructuralAddressesBatchRequest(request);
            return sender.SendAsync<StructuralAdressesBatchResponse>(req, RequestStrategy.Forking3, log, timeout);
        }
    }
}
