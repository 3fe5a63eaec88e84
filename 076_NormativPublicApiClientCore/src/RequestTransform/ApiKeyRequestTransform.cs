/*
 * Adds an API-key header to each outgoing request. The provider is called on every transform, so a
 * changed key takes effect on the next request.
 */
using System;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Transforms;

namespace Normativ.PublicApi.Client.Core.RequestTransform
{
    public class ApiKeyRequestTransform : IRequestTransform, IRequestTransformMetadata
    {
        private readonly Func<string> apiKeyProvider;

        public ApiKeyRequestTransform(Func<string> apiKeyProvider) =>
            this.apiKeyProvider = apiKeyProvider;

        public Request Transform(Request request) => request.WithHeader("X-Kontur-ApiKey", apiKeyProvider());
    }
}
