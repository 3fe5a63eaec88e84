using System.IO.Compression;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;
using Talk.Platform.Client.Common.Configuration;
using Talk.Platform.Client.Common.Constant;
using Talk.Platform.Client.Common.Entities;
using Talk.Platform.Client.Common.Exceptions;
using Talk.Platform.Client.Common.Requests;

namespace Talk.Platform.Client.Common;

/// <summary>
/// Sends calls over HttpClient. Any HTTP status comes back in the response; Send throws only when no
/// answer was had, SendWithoutExceptions returns that as a failed response too.
/// </summary>
public class TalkApiSender : ITalkApiSender
{
    private const int RetryCount = 3;

    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase) }
    };

    private readonly IHttpClientFactory _httpClientFactory;
    private readonly ILogger<TalkApiSender> _logger;

    public TalkApiSender(IHttpClientFactory httpClientFactory, ILogger<TalkApiSender> logger)
    {
        _httpClientFactory = httpClientFactory;
        _logger = logger;
    }

    public Task<TalkApiResponse<TResponse>> Send<TRequest, TResponse>(ITalkApiClientConfiguration clientConfiguration, HttpMethod method, string path, TRequest? request = null, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, bool asStream = false, params (string, string)[] queryParameters) where TRequest : class
        => SendCore<TRequest, TResponse>(clientConfiguration, method, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, false, true, queryParameters);

    public Task<TalkApiResponse<TResponse>> SendWithoutExceptions<TRequest, TResponse>(ITalkApiClientConfiguration clientConfiguration, HttpMethod method, string path, TRequest? request = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, bool asStream = false, params (string, string)[] queryParameters) where TRequest : class
        => SendCore<TRequest, TResponse>(clientConfiguration, method, path, request, null, headers, realIpAddress, withRetries, null, asStream, false, false, queryParameters);

    public Task<TalkApiResponse<TResponse>> Get<TResponse>(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters)
        => Send<object, TResponse>(config, HttpMethod.Get, path, null, pathVariables, headers, realIpAddress, withRetries, timeout, false, queryParameters);

    public async Task<TalkApiResponse> Get(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, bool asStream = false, params (string, string)[] queryParameters)
        => await Send<object, NoBody>(config, HttpMethod.Get, path, null, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, queryParameters);

    public Task<TalkApiResponse<TResponse>> Post<TRequest, TResponse>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters) where TRequest : class
        => Send<TRequest, TResponse>(config, HttpMethod.Post, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, false, queryParameters);

    public async Task<TalkApiResponse> Post<TRequest>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, bool asStream = false, bool compress = false, params (string, string)[] queryParameters) where TRequest : class
        => await SendCore<TRequest, NoBody>(config, HttpMethod.Post, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, compress, true, queryParameters);

    public Task<TalkApiResponse<TResponse>> Post<TResponse>(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters)
        => Send<object, TResponse>(config, HttpMethod.Post, path, null, pathVariables, headers, realIpAddress, withRetries, timeout, false, queryParameters);

    public async Task<TalkApiResponse> Post(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, bool asStream = false, params (string, string)[] queryParameters)
        => await Send<object, NoBody>(config, HttpMethod.Post, path, null, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, queryParameters);

    public Task<TalkApiResponse<TResponse>> Put<TRequest, TResponse>(ITalkApiClientConfiguration clientConfiguration, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters) where TRequest : class
        => Send<TRequest, TResponse>(clientConfiguration, HttpMethod.Put, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, false, queryParameters);

    public async Task<TalkApiResponse> Put<TRequest>(ITalkApiClientConfiguration clientConfiguration, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
        => await Send<TRequest, NoBody>(clientConfiguration, HttpMethod.Put, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);

    public Task<TalkApiResponse<TResponse>> Put<TResponse>(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters)
        => Send<object, TResponse>(config, HttpMethod.Put, path, null, pathVariables, headers, realIpAddress, withRetries, timeout, false, queryParameters);

    public Task<TalkApiResponse<TResponse>> Delete<TRequest, TResponse>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
        => Send<TRequest, TResponse>(config, HttpMethod.Delete, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);

    public async Task<TalkApiResponse> Delete(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null)
        => await Send<object, NoBody>(config, HttpMethod.Delete, path, null, pathVariables, headers, realIpAddress, withRetries, timeout);

    public async Task<TalkApiResponse> Delete<TRequest>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
        => await Send<TRequest, NoBody>(config, HttpMethod.Delete, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);

    public Task<TalkApiResponse<TResponse>> Delete<TResponse>(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters)
        => Send<object, TResponse>(config, HttpMethod.Delete, path, null, pathVariables, headers, realIpAddress, withRetries, timeout, false, queryParameters);

    public async Task<TalkApiResponse> Patch<TRequest>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
        => await Send<TRequest, NoBody>(config, HttpMethod.Patch, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);

    public Task<TalkApiResponse<TResponse>> Patch<TRequest, TResponse>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
        => Send<TRequest, TResponse>(config, HttpMethod.Patch, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);

    /// <summary>
    /// withRetries repeats a call that got no answer or a 5xx, up to three tries in all; timeout, or
    /// else the configuration's, bounds each try.
    /// </summary>
    private async Task<TalkApiResponse<TResponse>> SendCore<TRequest, TResponse>(ITalkApiClientConfiguration config, HttpMethod method, string path, TRequest? request, IDictionary<string, string>? pathVariables, (string, string)[]? headers, IPAddress? realIpAddress, bool? withRetries, TimeSpan? timeout, bool asStream, bool compress, bool throwOnNoAnswer, (string, string)[] queryParameters) where TRequest : class
    {
        var uri = BuildUri(config.Url, path, pathVariables, queryParameters);
        var requestRef = $"{method} {uri}";
        var client = _httpClientFactory.CreateClient(config.UseCertificateValidation ? string.Empty : HttpClientTypes.NoValidateServerCertificate);
        var attempts = withRetries == true ? RetryCount : 1;

        for (var attempt = 1; ; attempt++)
        {
            using var cts = new CancellationTokenSource(timeout ?? config.Timeout ?? Timeout.InfiniteTimeSpan);
            HttpResponseMessage httpResponse;
            try
            {
                using var httpRequest = BuildRequest(config, method, uri, request, headers, realIpAddress, compress);
                httpResponse = await client.SendAsync(httpRequest, asStream ? HttpCompletionOption.ResponseHeadersRead : HttpCompletionOption.ResponseContentRead, cts.Token);
            }
            catch (Exception ex) when (ex is HttpRequestException or OperationCanceledException)
            {
                if (attempt < attempts)
                    continue;

                _logger.LogWarning(ex, "Нет ответа на вызов {requestRef}", requestRef);
                var error = ex is HttpRequestException { InnerException: SocketException { SocketErrorCode: SocketError.HostNotFound } }
                    ? TalkApiError.UnknownHost
                    : TalkApiError.UnknownError;
                if (throwOnNoAnswer)
                    throw new TalkApiException(path, requestRef, default, ex.Message, error);
                return new TalkApiResponse<TResponse> { RequestRef = requestRef, StatusMessage = ex.Message, Error = error };
            }

            if ((int)httpResponse.StatusCode >= 500 && attempt < attempts)
            {
                httpResponse.Dispose();
                continue;
            }

            return await ReadResponse<TResponse>(httpResponse, requestRef, asStream);
        }
    }

    private static Uri BuildUri(Uri baseUrl, string path, IDictionary<string, string>? pathVariables, (string, string)[] queryParameters)
    {
        if (pathVariables != null)
            foreach (var (name, value) in pathVariables)
                path = path.Replace("{" + name + "}", Uri.EscapeDataString(value));

        var url = new StringBuilder(baseUrl.ToString().TrimEnd('/')).Append('/').Append(path.TrimStart('/'));
        var separator = path.Contains('?') ? '&' : '?';
        foreach (var (name, value) in queryParameters)
        {
            url.Append(separator).Append(Uri.EscapeDataString(name)).Append('=').Append(Uri.EscapeDataString(value ?? string.Empty));
            separator = '&';
        }

        return new Uri(url.ToString());
    }

    private static HttpRequestMessage BuildRequest<TRequest>(ITalkApiClientConfiguration config, HttpMethod method, Uri uri, TRequest? request, (string, string)[]? headers, IPAddress? realIpAddress, bool compress) where TRequest : class
    {
        var httpRequest = new HttpRequestMessage(method, uri);
        if (!string.IsNullOrEmpty(config.ApiKey))
            httpRequest.Headers.TryAddWithoutValidation(TalkHttpHeader.Authorization.InternalApiKeyHeader, config.ApiKey);
        if (!string.IsNullOrEmpty(config.ClientId) && headers?.Any(h => h.Item1 == TalkHttpHeader.Client.ClientIdHeader) != true)
            httpRequest.Headers.TryAddWithoutValidation(TalkHttpHeader.Client.ClientIdHeader, config.ClientId);
        if (realIpAddress != null)
            httpRequest.Headers.TryAddWithoutValidation(TalkHttpHeader.IpAddressHeader, realIpAddress.ToString());
        foreach (var (name, value) in headers ?? [])
            httpRequest.Headers.TryAddWithoutValidation(name, value);

        if (request is ITalkRequestBuilder builder)
            httpRequest.Content = builder.Build();
        else if (request != null)
        {
            var json = JsonSerializer.SerializeToUtf8Bytes(request, request.GetType(), JsonOptions);
            if (compress)
            {
                var compressed = new MemoryStream();
                using (var gzip = new GZipStream(compressed, CompressionLevel.Fastest, leaveOpen: true))
                    gzip.Write(json);
                httpRequest.Content = new ByteArrayContent(compressed.ToArray());
                httpRequest.Content.Headers.ContentEncoding.Add("gzip");
            }
            else
                httpRequest.Content = new ByteArrayContent(json);
            httpRequest.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json") { CharSet = "utf-8" };
        }

        return httpRequest;
    }

    private static async Task<TalkApiResponse<TResponse>> ReadResponse<TResponse>(HttpResponseMessage httpResponse, string requestRef, bool asStream)
    {
        var response = new TalkApiResponse<TResponse>
        {
            RequestRef = requestRef,
            StatusCode = httpResponse.StatusCode,
            StatusMessage = httpResponse.ReasonPhrase,
            IsSuccessful = httpResponse.IsSuccessStatusCode
        };

        if (asStream && response.IsSuccessful)
        {
            response.ResponseStream = await httpResponse.Content.ReadAsStreamAsync();
            return response;
        }

        using (httpResponse)
        {
            var body = await httpResponse.Content.ReadAsStringAsync();
            if (!response.IsSuccessful)
            {
                response.Error = TryDeserialize<TalkApiError>(body, out var error) ? error : null;
                return response;
            }

            if (string.IsNullOrWhiteSpace(body) || typeof(TResponse) == typeof(NoBody))
                return response;

            if (typeof(TResponse) == typeof(string) && httpResponse.Content.Headers.ContentType?.MediaType?.Contains("json") != true)
                response.Response = (TResponse)(object)body;
            else if (TryDeserialize<TResponse>(body, out var result))
                response.Response = result;
            else
                response.Error = TalkApiError.DeserializeJson;
        }

        return response;
    }

    /// <summary>Reply type of the calls whose reply carries no typed payload: the body is not read.</summary>
    private sealed class NoBody;

    private static bool TryDeserialize<T>(string body, out T? result)
    {
        try
        {
            result = JsonSerializer.Deserialize<T>(body, JsonOptions);
            return true;
        }
        catch (JsonException)
        {
            result = default;
            return false;
        }
    }
}
