/*
 * Fetches one good by its Guid from the billing API over HTTP. Each GetGood call builds a fresh
 * client through CreateHttpClient, which takes its base address from BillingConfiguration and its
 * auth header from PortalServiceConfiguration. A success response is deserialized into Good, and
 * any other response is logged with its body and then turned into an exception.
 */
using System.Net.Http.Json;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.Platform.Billing.Provisioning.Models;

using TelnoVik.Talk.Platform.Billing.Common.Configuration;

using IHttpClientFactory = System.Net.Http.IHttpClientFactory;

namespace TelnoVik.Talk.Platform.Billing.Provisioning.Client;

public class BillingProvisioningClient : IBillingProvisioningClient
{
    public BillingProvisioningClient(
        BillingConfiguration billingConfiguration,
        PortalServiceConfiguration portalServiceConfiguration,
        IHttpClientFactory httpClientFactory,
        ILogger<BillingProvisioningClient> logger)
    {
        _billingConfiguration = billingConfiguration;
        _portalServiceConfiguration = portalServiceConfiguration;
        _httpClientFactory = httpClientFactory;
        _logger = logger;
    }

    public async Task<Good?> GetGood(Guid goodId)
    {
        using var client = CreateHttpClient();

        // The relative path is resolved against the BaseAddress set in CreateHttpClient.
        var requestUri = $"provisioning/goods/{goodId}";

        using var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
        using var response = await client.SendAsync(request);
        if (response.IsSuccessStatusCode)
        {
            // The result is null only when the response body is JSON null.
            return await response.Content.ReadFromJsonAsync<Good>();
        }

        // Every non-2xx status reaches this point. The raw body is read before throwing so the log
        // keeps the server's error text, because the thrown Exception carries only the request
        // path.
        string rawResponse = await response.Content.ReadAsStringAsync();
        _logger.LogError(
            "Получен ответ {statusCode} '{statusMessage}' на запрос {requestRef}, тело: {rawResponse}",
            (int)response.StatusCode,
            response.ReasonPhrase,
            requestUri,
            rawResponse);

        throw new Exception("Ошибка при вызове метода " + requestUri);
    }

    /// <summary>
    /// Each call returns a new client that the caller disposes, as GetGood does with using, so the
    /// added default headers never build up on a shared instance.
    /// </summary>
    private HttpClient CreateHttpClient()
    {
        var httpClient = _httpClientFactory.CreateClient();

        httpClient.BaseAddress = new Uri(_billingConfiguration.ApiUrl);
        httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        httpClient.DefaultRequestHeaders.Add("x-Auth-CustomToken", _portalServiceConfiguration.PortalApiKey);

        return httpClient;
    }

    private readonly BillingConfiguration _billingConfiguration;
    private readonly PortalServiceConfiguration _portalServiceConfiguration;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ILogger _logger;
}
