/*
 * Contract for sending a Vostok Request and getting back a typed Result, with three overloads that
 * give more control in turn. The first uses default deserialization, the second a caller-supplied
 * ResultDeserializer. The third also takes an ErrorDeserializer for a custom TError derived from
 * ResultError. Result types must be classes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Kontur.IDevOps.Core.Result;
using Vostok.Clusterclient.Core.Model;

namespace Normativ.PublicApi.Client.Core.CoreClient;

/// <summary>
/// The two delegates share a signature but are distinct types, so one cannot be passed where the
/// other is expected.
/// </summary>
public delegate Task<T> ResultDeserializer<T>(Response response, CancellationToken cancellationToken);

public delegate Task<T> ErrorDeserializer<T>(Response response, CancellationToken cancellationToken);

public interface INormativApiHttpClient
{
    Task<Result<T, HttpResultError>> SendRequestAsync<T>(Request request, TimeSpan? timeout
        , CancellationToken cancellationToken = default)
        where T : class;

    Task<Result<T, HttpResultError>> SendRequestAsync<T>(
        Request request
        , ResultDeserializer<T> resultDeserializer
        , TimeSpan? timeout
        , CancellationToken cancellationToken = default
    ) where T : class;

    Task<Result<T, TError>> SendRequestAsync<T, TError>(
        Request request
        , ResultDeserializer<T> resultDeserializer
        , ErrorDeserializer<TError> errorDeserializer
        , TimeSpan? timeout
        , CancellationToken cancellationToken = default
    )
        where T : class
        where TError : ResultError;
}
