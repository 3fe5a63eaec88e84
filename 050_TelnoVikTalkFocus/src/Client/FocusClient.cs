/*
 * Fetches requisites for a given inn over HTTP. Each call builds a fresh client from the factory
 * with the configured base URL and key header, then sends a GET to api3/req. A success returns the
 * first element of the JSON array, or null when the array is empty. Any other status is logged and
 * turned into an exception.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Focus.Configuration;
using TelnoVik.Talk.Focus.Models;

namespace TelnoVik.Talk.Focus.Client;

public class FocusClient : IFocusClient
{
    public FocusClient(FocusConfiguration focusConfiguration, IHttpClientFactory httpClientFactory, ILogger<FocusClient> logger)
    {
        _focusConfiguration = focusConfiguration;
        _httpClientFactory = httpClientFactory;
        _logger = logger;
    }

    public async Task<Requisites> GetRequisitesByInn(string inn)
    {
        using var client = CreateHttpClient();
        // The inn is escaped so characters such as & or spaces cannot alter the query. The
        // relative path is resolved against BaseAddress.
        var requestUri = "api3/req?inn=" + Uri.EscapeDataString(inn);
        using var request = new HttpRequestMessage(HttpMethod.Get, requestUri);
        using var response = await client.SendAsync(request);
        if (response.IsSuccessStatusCode)
        {
            var requisites = await response.Content.ReadFromJsonAsync<Requisites[]>();
            // Only the first match is returned, and an empty array gives null instead of an error.
            return requisites.Any() ? requisites[0] : null;
        }

        // The body is read only for the log, so the service's error text is kept there while the
        // thrown exception carries just the URI.
        var rawResponse = await response.Content.ReadAsStringAsync();
        _logger.LogError("Получен ответ {statusCode} '{statusMessage}' на запрос {requestRef}, тело: {rawResponse}",
                         (int)response.StatusCode, response.ReasonPhrase, requestUri, rawResponse);
        throw new Exception("Ошибка при вызове метода " + requestUri);
    }

    private HttpClient CreateHttpClient()
    {
        var httpClient = _httpClientFactory.CreateClient();
        httpClient.BaseAddress = new Uri(_focusConfiguration.ApiUrl);
        httpClient.DefaultRequestHeaders.Add("Accept", "application/json");
        httpClient.DefaultRequestHeaders.Add("key", _focusConfiguration.ApiKey);
        return httpClient;
    }

    private readonly FocusConfiguration _focusConfiguration;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ILogger _logger;
}
