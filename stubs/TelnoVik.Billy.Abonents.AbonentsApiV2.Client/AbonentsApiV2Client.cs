// Stand-in for TelnoVik.Billy.Abonents.AbonentsApiV2.Client: the abonent and marks lookups 084 calls, sent to the
// billing stand-in.
using System.Net;
using System.Text;
using Newtonsoft.Json;
using TelnoVik.Billy.Abonents.AbonentsApiV2.Client.Base.Dto.Responses.Others;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;
using Vostok.ClusterConfig.Client;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Abonents.AbonentsApiV2.Client.Base.Dto.Responses.Others
{
    public class ApiResult<T>
    {
        public HttpStatusCode StatusCode { get; init; }
        public T Value { get; init; } = default!;
        public string ErrorMessage { get; init; } = "";
        public bool Success => (int)StatusCode is >= 200 and < 300;
        public T EnsuredValue => Success ? Value : throw new HttpRequestException($"{(int)StatusCode}: {ErrorMessage}", null, StatusCode);

        public void EnsureSuccess() => _ = EnsuredValue;

        internal static async Task<ApiResult<T>> SendAsync(IApiRequestBuilder request)
        {
            var response = await request.Build().SendAsync().ConfigureAwait(false);
            return new ApiResult<T>
            {
                StatusCode = response.HttpStatusCode,
                ErrorMessage = response.ErrorMessage,
                Value = response.Success ? JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(response.Value))! : default!,
            };
        }
    }

    public class AbonentResponse
    {
        public Guid AbonentId { get; set; }
        public string Type { get; set; } = "";
        public string? NaturalId { get; set; }
        public string Name { get; set; } = "";
    }
}

namespace TelnoVik.Billy.Abonents.AbonentsApiV2.Client
{
    public interface IAbonentsClient
    {
        Task<ApiResult<AbonentResponse>> GetByIdAsync(Guid abonentId);
    }

    public interface IMarksClient
    {
        Task<ApiResult<string[]>> GetListAsync(Guid abonentId);
    }

    public interface IAbonentsApiClient
    {
        IAbonentsClient Abonents { get; }
        IMarksClient Marks { get; }
    }

    public class AbonentsApiClientFactory
    {
        public static AbonentsApiClientFactory Instance { get; } = new();

        public IAbonentsApiClient CreateInternalClient(Guid apiKey, ILog log) =>
            new AbonentsApiClient(new ApiClient("Billy.Abonents.AbonentsApiV2", ClusterConfigClient.Default.Zone, apiKey, log: log));

        private class AbonentsApiClient : IAbonentsApiClient, IAbonentsClient, IMarksClient
        {
            private readonly ApiClient apiClient;

            public AbonentsApiClient(ApiClient apiClient) => this.apiClient = apiClient;

            public IAbonentsClient Abonents => this;
            public IMarksClient Marks => this;

            public Task<ApiResult<AbonentResponse>> GetByIdAsync(Guid abonentId) =>
                ApiResult<AbonentResponse>.SendAsync(apiClient.CreateGet($"abonents/v2/abonents/{abonentId}", "application/json"));

            public Task<ApiResult<string[]>> GetListAsync(Guid abonentId) =>
                ApiResult<string[]>.SendAsync(apiClient.CreateGet($"abonents/v2/abonents/{abonentId}/marks", "application/json"));
        }
    }
}
