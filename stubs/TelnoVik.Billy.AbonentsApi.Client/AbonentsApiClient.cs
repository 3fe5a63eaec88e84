// Stand-in for TelnoVik.Billy.AbonentsApi.Client (+ Billing.AbonentsApi.Models.V1.Forms): the abonent search 084
// calls, sent to the billing stand-in.
using System.Net;
using System.Text;
using Newtonsoft.Json;
using TelnoVik.Billy.Billing.AbonentsApi.Models.V1.Forms;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;
using Vostok.ClusterConfig.Client;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.Billing.AbonentsApi.Models.V1.Forms
{
    public class SearchForm
    {
        [JsonProperty("accountId")]
        public Guid? AccountId { get; set; }
    }
}

namespace TelnoVik.Billy.AbonentsApi.Client
{
    public class ApiResult<T>
    {
        public HttpStatusCode StatusCode { get; init; }
        public T Value { get; init; } = default!;
        public string ErrorMessage { get; init; } = "";
        public bool Success => (int)StatusCode is >= 200 and < 300;

        public void EnsureSuccess()
        {
            if (!Success)
                throw new HttpRequestException($"{(int)StatusCode}: {ErrorMessage}", null, StatusCode);
        }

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

    public class AbonentDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = "";
    }

    public interface IAbonentsApiClient
    {
        Task<ApiResult<AbonentDto[]>> SearchAsync(SearchForm form);
    }

    public class AbonentsApiClientFactory
    {
        public static AbonentsApiClientFactory Instance { get; } = new();

        public IAbonentsApiClient CreateInternalClient(Guid apiKey, ILog log) =>
            new AbonentsApiClient(new ApiClient("Billy.AbonentsApi", ClusterConfigClient.Default.Zone, apiKey, log: log));

        private class AbonentsApiClient : IAbonentsApiClient
        {
            private readonly ApiClient apiClient;

            public AbonentsApiClient(ApiClient apiClient) => this.apiClient = apiClient;

            public Task<ApiResult<AbonentDto[]>> SearchAsync(SearchForm form) =>
                ApiResult<AbonentDto[]>.SendAsync(apiClient.CreatePost("abonents/v1/search", "application/json")
                                                           .SetBody(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(form)), "application/json"));
        }
    }
}
