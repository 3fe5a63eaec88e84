/*
 * Decorates another ITalkApiSender so that every request first takes a slot from a Vostok
 * throttling provider and holds it until the inner request finishes. Capacity and queue limits
 * come from a fixed ThrottlingEssentials, and there are no per-property quotas. Each public method
 * builds a label from the HTTP method and path, awaits ObtainThrottling, then forwards all its
 * arguments unchanged to the matching method on the wrapped sender. A rejection throws
 * TalkApiThrottlingException. SendWithoutExceptions instead returns a 429 response object, so
 * callers of that method never see an exception from throttling.
 */
using System.Net;
using System.Net.Http.Headers;
using Microsoft.Extensions.Logging;
using Talk.Platform.Client.Common.Configuration;
using Talk.Platform.Client.Common.Entities;
using Talk.Platform.Client.Common.Exceptions;
using Vostok.Throttling;
using Vostok.Throttling.Config;
using Vostok.Throttling.Quotas;

namespace Talk.Platform.Client.Common;

/// <summary>
/// Callers only see ITalkApiSender, so the wrapper and the plain sender can be swapped freely. Only
/// the throttling step sets them apart.
/// </summary>
internal class SenderThrottlingWrapper : ITalkApiSender
{
    /// <summary>
    /// Does the real HTTP work. This class never changes any argument before passing it on.
    /// </summary>
    private readonly ITalkApiSender _apiSender;
    /// <summary>
    /// Passed as is to every ThrottleAsync call, null included, so all requests made through one
    /// wrapper share the same wait limit.
    /// </summary>
    private readonly TimeSpan? _throttlingDeadline;
    /// <summary>
    /// Built once per wrapper, so every method on one instance competes for the same capacity and
    /// queue.
    /// </summary>
    private readonly ThrottlingProvider _throttlingProvider;

    public SenderThrottlingWrapper(ILogger logger, ITalkApiSender apiSender, ThrottlingEssentials essentials, TimeSpan? throttlingDeadline)
    {
        _apiSender = apiSender;
        _throttlingDeadline = throttlingDeadline;
        // The essentials are captured in a lambda that always returns the same object, and both
        // collections are empty, so only the capacity and queue limits can reject a request.
        _throttlingProvider = new ThrottlingProvider(new ThrottlingConfiguration(() => essentials, new Dictionary<string, Func<PropertyQuotaOptions>>(), new List<IThrottlingQuota>()));
        logger.LogInformation($"Создан клиент {nameof(SenderThrottlingWrapper)} {nameof(throttlingDeadline)}: {throttlingDeadline}, CapacityLimit: {essentials.CapacityLimit} ," +
                              $"QueueLimit: {essentials.QueueLimit}");
    }

    /// <summary>
    /// The property set passed to every ThrottleAsync call. It stays empty because no property
    /// quotas are configured, and it is shared across calls because it is never changed.
    /// </summary>
    private static readonly Dictionary<string, string> Empty = new();
    
    /// <summary>
    /// The using declaration keeps the slot until the awaited inner Send completes or throws.
    /// Returning the inner task without awaiting it would release the slot before the request ends.
    /// </summary>
    public async Task<TalkApiResponse<TResponse>> Send<TRequest, TResponse>(ITalkApiClientConfiguration clientConfiguration, HttpMethod method, string path, TRequest? request = null, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, bool asStream = false, params (string, string)[] queryParameters) where TRequest : class
    {
        // The label, for example "GET /items", appears only in the exception thrown on rejection.
        using var throttlingToken = await ObtainThrottling($"{method} {path}");

        return await _apiSender.Send<TRequest, TResponse>(clientConfiguration, method, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, queryParameters);
    }

    /// <summary>
    /// This variant does not call ObtainThrottling, because that method throws. It checks the
    /// status itself so it can report a rejection as a response.
    /// </summary>
    public async Task<TalkApiResponse<TResponse>> SendWithoutExceptions<TRequest, TResponse>(ITalkApiClientConfiguration clientConfiguration, HttpMethod method, string path, TRequest? request = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, bool asStream = false, params (string, string)[] queryParameters) where TRequest : class
    {
        // The result is disposed at the end of the method whatever the status, so a rejected
        // result is released too.
        using var throttlingResult =
            await _throttlingProvider.ThrottleAsync(Empty, _throttlingDeadline);

        // Only Passed forwards the request. Every other status falls through to the synthetic
        // failure below.
        if (throttlingResult.Status == ThrottlingStatus.Passed)
            return await _apiSender.SendWithoutExceptions<TRequest, TResponse>(clientConfiguration, method, path, request,
                headers, realIpAddress, withRetries, asStream, queryParameters);

        // Looks like an HTTP 429 to the caller even though no request was sent. The rejection
        // reason is appended to the message for diagnosis.
        return new TalkApiResponse<TResponse>
        {
            StatusCode = HttpStatusCode.TooManyRequests,
            Error = TalkApiError.ThrottlingError,
            IsSuccessful = false,
            StatusMessage = "reject by throttling status " + throttlingResult.RejectionReason,
        };
    }

    /// <summary>
    /// The Get, Post, Put, Delete and Patch overloads below all follow one pattern: take a slot
    /// labelled with the fixed HTTP method and path, await the matching inner call, then release
    /// the slot on return or exception.
    /// </summary>
    public async Task<TalkApiResponse<TResponse>> Get<TResponse>(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters)
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Get} {path}");

        return await _apiSender.Get<TResponse>(config, path, pathVariables, headers, realIpAddress, withRetries, timeout, queryParameters);
    }

    public async Task<TalkApiResponse> Get(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, bool asStream = false, params (string, string)[] queryParameters)
    {
        // asStream is forwarded as well. The slot is released once the inner Get returns, whatever
        // then happens to any stream in the response.
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Get} {path}");

        return await _apiSender.Get(config, path, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, queryParameters);
    }

    public async Task<TalkApiResponse<TResponse>> Post<TRequest, TResponse>(
        ITalkApiClientConfiguration config,
        string path,
        TRequest request,
        IDictionary<string, string>? pathVariables = null, 
        (string, string)[]? headers = null, 
        IPAddress? realIpAddress = null, 
        bool? withRetries = null, 
        TimeSpan? timeout = null, 
        params (string, string)[] queryParameters) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Post} {path}");

        return await _apiSender.Post<TRequest, TResponse>(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, queryParameters);
    }

    /// <summary>
    /// compress is forwarded to the wrapped sender without being looked at here.
    /// </summary>
    public async Task<TalkApiResponse> Post<TRequest>(
        ITalkApiClientConfiguration config, 
        string path, 
        TRequest request, 
        IDictionary<string, string>? pathVariables = null, 
        (string, string)[]? headers = null, 
        IPAddress? realIpAddress = null, 
        bool? withRetries = null, 
        TimeSpan? timeout = null, 
        bool asStream = false, 
        bool compress = false,
        params (string, string)[] queryParameters) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Post} {path}");

        return await _apiSender.Post(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, compress, queryParameters);
    }
    
    public async Task<TalkApiResponse<TResponse>> Post<TResponse>(
        ITalkApiClientConfiguration config, 
        string path, 
        IDictionary<string, string>? pathVariables = null, 
        (string, string)[]? headers = null, 
        IPAddress? realIpAddress = null, 
        bool? withRetries = null, 
        TimeSpan? timeout = null, 
        params (string, string)[] queryParameters)
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Post} {path}");

        return await _apiSender.Post<TResponse>(config, path, pathVariables, headers, realIpAddress, withRetries, timeout, queryParameters);
    }

    public async Task<TalkApiResponse> Post(
        ITalkApiClientConfiguration config, 
        string path, 
        IDictionary<string, string>? pathVariables = null, 
        (string, string)[]? headers = null, 
        IPAddress? realIpAddress = null, 
        bool? withRetries = null, 
        TimeSpan? timeout = null, 
        bool asStream = false, 
        params (string, string)[] queryParameters)
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Post} {path}");

        return await _apiSender.Post(config, path, pathVariables, headers, realIpAddress, withRetries, timeout, asStream, queryParameters);
    }

    public async Task<TalkApiResponse<TResponse>> Put<TRequest, TResponse>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Put} {path}");

        return await _apiSender.Put<TRequest, TResponse>(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout, queryParameters);
    }

    /// <summary>
    /// This Put overload has no query parameters, so only the remaining arguments are forwarded.
    /// </summary>
    public async Task<TalkApiResponse> Put<TRequest>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Put} {path}");

        return await _apiSender.Put(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);
    }

    public async Task<TalkApiResponse<TResponse>> Put<TResponse>(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters)
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Put} {path}");

        return await _apiSender.Put<TResponse>(config, path, pathVariables, headers, realIpAddress, withRetries, timeout, queryParameters);
    }

    /// <summary>
    /// A failing inner Delete still releases the slot, because the using declaration disposes it
    /// during exception unwinding.
    /// </summary>
    public async Task<TalkApiResponse> Delete(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null)
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Delete} {path}");

        return await _apiSender.Delete(config, path, pathVariables, headers, realIpAddress, withRetries, timeout);
    }

    public async Task<TalkApiResponse> Delete<TRequest>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Delete} {path}");

        return await _apiSender.Delete(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);
    }

    public async Task<TalkApiResponse<TResponse>> Delete<TRequest, TResponse>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Delete} {path}");

        return await _apiSender.Delete<TRequest, TResponse>(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);
    }

    public async Task<TalkApiResponse<TResponse>> Delete<TResponse>(ITalkApiClientConfiguration config, string path, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null, params (string, string)[] queryParameters)
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Delete} {path}");

        return await _apiSender.Delete<TResponse>(config, path, pathVariables, headers, realIpAddress, withRetries, timeout, queryParameters);
    }

    /// <summary>
    /// Patch is throttled the same way as the other verbs, and its label uses HttpMethod.Patch.
    /// </summary>
    public async Task<TalkApiResponse> Patch<TRequest>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Patch} {path}");

        return await _apiSender.Patch(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);
    }

    public async Task<TalkApiResponse<TResponse>> Patch<TRequest, TResponse>(ITalkApiClientConfiguration config, string path, TRequest request, IDictionary<string, string>? pathVariables = null, (string, string)[]? headers = null, IPAddress? realIpAddress = null, bool? withRetries = null, TimeSpan? timeout = null) where TRequest : class
    {
        using var throttlingToken = await ObtainThrottling($"{HttpMethod.Patch} {path}");

        return await _apiSender.Patch<TRequest, TResponse>(config, path, request, pathVariables, headers, realIpAddress, withRetries, timeout);
    }

    /// <summary>
    /// Returns the passed throttling result as an IDisposable, so each caller's using declaration
    /// decides when the slot is freed. On any other status it releases the result and throws, so a
    /// caller never gets a token it must not use.
    /// </summary>
    private async Task<IDisposable> ObtainThrottling(string action)
    {
        // Waits here when capacity is full and the queue has room. How long it may wait is decided
        // by _throttlingDeadline.
        var throttlingResult = await _throttlingProvider.ThrottleAsync(Empty, _throttlingDeadline);

        if (throttlingResult.Status == ThrottlingStatus.Passed)
            return throttlingResult;

        // The message formats the whole result object and not only its rejection reason, so the
        // text depends on that type's ToString.
        var exception = new TalkApiThrottlingException(action, null,
            HttpStatusCode.TooManyRequests,
            $"rejectBy ThrottlingStatus {throttlingResult}",
            TalkApiError.ThrottlingError);
        // The exception is built before disposal because its message reads throttlingResult.
        // Disposing first would format an already released object.
        throttlingResult.Dispose();
        // Callers do not catch this, so a rejection propagates out of every public method except
        // SendWithoutExceptions.
        throw exception;
    }
}
