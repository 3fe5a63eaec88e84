/*
 * Sends GET or POST requests under a Polly policy that retries transient failures
 * (HttpRequestException, 5xx and 408 responses) immediately, with no delay between attempts.
 */
using Polly;
using Polly.Extensions.Http;
using Polly.Retry;

namespace Talk.Platform.Common.Extensions;

public static class HttpClientExtensions
{
    public static async Task<HttpResponseMessage> PostWithRetries(this HttpClient httpClient, Uri url,
        HttpContent content, int? retryCount = null)
    {
        return await DoWithRetries(async () => await httpClient.PostAsync(url, content), retryCount);
    }

    public static Task<HttpResponseMessage> GetWithRetries(this HttpClient httpClient, Uri url,
        int? retryCount = null)
    {
        return DoWithRetries(async () => await httpClient.GetAsync(url), retryCount);
    }

    private static async Task<HttpResponseMessage> DoWithRetries(Func<Task<HttpResponseMessage>> action,
        int? retryCount = null)
    {
        // retryCount counts retries, not attempts: the default of 3 allows up to 4 requests, and
        // the last response is returned even if it still failed.
        return await HttpPolicyExtensions.HandleTransientHttpError().RetryAsync(retryCount ?? 3).ExecuteAsync(action);
    }
}
