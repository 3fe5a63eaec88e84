// Stand-in for TelnoVik.Billy.OrdersApi.Client: the bill lookup 051 calls, sent to the billing stand-in.
using System.Net;
using System.Text;
using Newtonsoft.Json;
using TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking;
using Vostok.ClusterConfig.Client;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Billy.OrdersApi.Client;

public class ApiResult<T>
{
    public HttpStatusCode StatusCode { get; init; }
    public T Value { get; init; } = default!;
    public string ErrorMessage { get; init; } = "";
    public bool Success => (int)StatusCode is >= 200 and < 300;
    public T EnsuredValue => Success ? Value : throw new HttpRequestException($"{(int)StatusCode}: {ErrorMessage}", null, StatusCode);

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

public class BillDto
{
    public Guid Id { get; set; }
    public Guid PayerId { get; set; }
    public bool Paid { get; set; }
}

public interface IBillClient
{
    Task<ApiResult<BillDto>> GetBillByIdAsync(Guid billId);
}

public interface IBillingOrdersApiClient
{
    IBillClient Bill { get; }
}

public class BillingOrdersApiClientFactory
{
    public static BillingOrdersApiClientFactory SingularInstance { get; } = new();

    public IBillingOrdersApiClient Create(Guid apiKey, ILog log) =>
        new OrdersApiClient(new ApiClient("Billy.OrdersApi", ClusterConfigClient.Default.Zone, apiKey, log: log));

    private class OrdersApiClient : IBillingOrdersApiClient, IBillClient
    {
        private readonly ApiClient apiClient;

        public OrdersApiClient(ApiClient apiClient) => this.apiClient = apiClient;

        public IBillClient Bill => this;

        public Task<ApiResult<BillDto>> GetBillByIdAsync(Guid billId) =>
            ApiResult<BillDto>.SendAsync(apiClient.CreateGet($"orders/v1/bills/{billId}", "application/json"));
    }
}
