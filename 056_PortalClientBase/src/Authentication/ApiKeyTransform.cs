/*
 * Adds an API key header to each outgoing request, fetching the key asynchronously from a delegate
 * supplied at construction. The delegate runs only when the request does not already carry that
 * header.
 */
using System;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Transforms;

namespace Portal.Client.Base.Authentication
{
    internal class ApiKeyTransform : IAsyncRequestTransform, IRequestTransformMetadata
    {
        internal readonly Func<Task<string>> GetApiKeyTaskFunc;

        public ApiKeyTransform(Func<Task<string>> getApiKeyTaskFunc)
        {
            GetApiKeyTaskFunc = getApiKeyTaskFunc;
        }

        public async Task<Request> TransformAsync(Request request)
        {
            // A header already present on the request wins, and the delegate is not invoked in
            // that case.
            if (request.Headers?["X-Kontur-Apikey"] != null)
                return request;

            // A null delegate, or one that returns a null task, leaves the request unchanged.
            var getApiKeyTask = GetApiKeyTaskFunc?.Invoke();
            if (getApiKeyTask == null)
                return request;

            var apiKey = await getApiKeyTask.ConfigureAwait(false);

            // A null or empty key leaves the request unchanged, so no empty header is sent.
            return string.IsNullOrEmpty(apiKey)
                ? request
                : request.WithHeader("X-Kontur-Apikey", apiKey);
        }
    }
}
