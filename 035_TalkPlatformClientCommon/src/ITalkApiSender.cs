/*
 * Declares the contract for sending HTTP requests to the endpoint described by an
 * ITalkApiClientConfiguration, which every method takes as its first argument. Send and
 * SendWithoutExceptions let the caller choose the HTTP method. The Get, Post, Put, Delete and
 * Patch overloads fix the method and differ in two ways: whether a request body is sent, and
 * whether the reply is typed as TalkApiResponse<TResponse> or returned as the non-generic
 * TalkApiResponse. Every call also carries its own path, optional path variables, extra headers as
 * (name, value) pairs, a real IP address and a nullable retry flag. Timeout, asStream and query
 * parameters appear only on some overloads.
 */
using System.Net;
using Talk.Platform.Client.Common.Configuration;
using Talk.Platform.Client.Common.Entities;
using Talk.Platform.Client.Common.Constant;

namespace Talk.Platform.Client.Common;

public interface ITalkApiSender
{
    /// <summary>
    /// Most general form. The class constraint on TRequest lets request default to null when no
    /// body is sent. Timeout is nullable, so leaving it unset is distinct from passing
    /// TimeSpan.Zero. queryParameters is a params array placed after the optional arguments, so
    /// callers usually pass it by name, e.g. queryParameters: ("page", "2").
    /// </summary>
    Task<TalkApiResponse<TResponse>> Send<TRequest, TResponse>(
        ITalkApiClientConfiguration clientConfiguration,
        HttpMethod method,
        string path,
        TRequest? request = null,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        bool asStream = false,
        params (string, string)[] queryParameters)
        where TRequest : class;

    /// <summary>
    /// Unlike Send, this takes no pathVariables or timeout argument, so neither can be set per call
    /// through this method.
    /// </summary>
    Task<TalkApiResponse<TResponse>> SendWithoutExceptions<TRequest, TResponse>(
        ITalkApiClientConfiguration clientConfiguration,
        HttpMethod method,
        string path,
        TRequest? request = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        bool asStream = false,
        params (string, string)[] queryParameters)
        where TRequest : class;

    /// <summary>
    /// Typed GET. It has no asStream flag; only the non-generic GET below accepts one.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Get<TResponse>(ITalkApiClientConfiguration config, string path,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        params (string, string)[] queryParameters);

    /// <summary>
    /// Untyped GET returning the non-generic TalkApiResponse; this is the only GET overload with
    /// asStream.
    /// </summary>
    Task<TalkApiResponse> Get(ITalkApiClientConfiguration config, string path,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        bool asStream = false,
        params (string, string)[] queryParameters);

    /// <summary>
    /// POST with a body and a typed reply. It has neither asStream nor compress; only
    /// Post&lt;TRequest&gt; offers compress.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Post<TRequest, TResponse>(ITalkApiClientConfiguration config, string path,
        TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        params (string, string)[] queryParameters)
        where TRequest : class;

    /// <summary>
    /// POST whose reply carries no typed payload; compress sends the body gzipped.
    /// </summary>
    Task<TalkApiResponse> Post<TRequest>(ITalkApiClientConfiguration config, string path,
        TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        bool asStream = false,
        bool compress = false,
        params (string, string)[] queryParameters)
        where TRequest : class;

    /// <summary>
    /// POST without a body, reading the reply as TResponse.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Post<TResponse>(ITalkApiClientConfiguration config, string path,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        params (string, string)[] queryParameters);

    /// <summary>
    /// POST without a body and with an untyped reply; it also accepts asStream.
    /// </summary>
    Task<TalkApiResponse> Post(ITalkApiClientConfiguration config, string path,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        bool asStream = false,
        params (string, string)[] queryParameters);

    /// <summary>
    /// PUT with a body and a typed reply. This is the only body-carrying PUT that accepts query
    /// parameters.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Put<TRequest, TResponse>(ITalkApiClientConfiguration clientConfiguration,
        string path, TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        params (string, string)[] queryParameters) where TRequest : class;

    /// <summary>
    /// DELETE with a body and a typed reply. Of the four DELETE overloads, only
    /// Delete&lt;TResponse&gt; takes query parameters.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Delete<TRequest, TResponse>(
        ITalkApiClientConfiguration config,
        string path,
        TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null) where TRequest : class;

    /// <summary>
    /// PUT with a body and an untyped reply; it has no query parameters.
    /// </summary>
    Task<TalkApiResponse> Put<TRequest>(
        ITalkApiClientConfiguration clientConfiguration,
        string path,
        TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null) where TRequest : class;

    /// <summary>
    /// PUT without a body, reading the reply as TResponse.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Put<TResponse>(ITalkApiClientConfiguration config, string path,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        params (string, string)[] queryParameters);

    /// <summary>
    /// DELETE without a body and with an untyped reply; it has no query parameters and no asStream.
    /// </summary>
    Task<TalkApiResponse> Delete(ITalkApiClientConfiguration config, string path,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null);

    /// <summary>
    /// DELETE with a body and an untyped reply.
    /// </summary>
    Task<TalkApiResponse> Delete<TRequest>(ITalkApiClientConfiguration config, string path,
        TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null)
        where TRequest : class;

    /// <summary>
    /// DELETE without a body and with a typed reply; it is the only DELETE overload accepting
    /// queryParameters.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Delete<TResponse>(ITalkApiClientConfiguration config, string path,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null,
        params (string, string)[] queryParameters);

    /// <summary>
    /// PATCH with a body and an untyped reply. Neither PATCH overload takes query parameters, and
    /// none omits the body.
    /// </summary>
    Task<TalkApiResponse> Patch<TRequest>(ITalkApiClientConfiguration config, string path, TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null)
        where TRequest : class;

    /// <summary>
    /// PATCH with a body, reading the reply as TResponse.
    /// </summary>
    Task<TalkApiResponse<TResponse>> Patch<TRequest, TResponse>(ITalkApiClientConfiguration config, string path,
        TRequest request,
        IDictionary<string, string>? pathVariables = null,
        (string, string)[]? headers = null,
        IPAddress? realIpAddress = null,
        bool? withRetries = null,
        TimeSpan? timeout = null)
        where TRequest : class;
}
