/*
 * Starts requests with a JSON Accept header and the provider's API key header. It can also add an
 * auth.sid Authorization header carrying a session id.
 */
using Portal.ClientEx.Common.ClusterClient;

namespace Portal.Common
{
    internal class RequestBuilderFactory
    {
        private readonly IAuthenticationProvider authProvider;

        public RequestBuilderFactory(IAuthenticationProvider authProvider)
        {
            this.authProvider = authProvider;
        }

        public RequestBuilder CreateRequestBuilderWithSessionId(string method, string path, string givenSessionId = null)
        {
            var builder = CreateRequestBuilderWithoutSessionId(method, path);
            // A given session id takes precedence over the provider's. A given empty string is
            // kept, because ?? replaces only null, so no header is added and the provider is not
            // asked.
            var sessionId = GetSessionId(givenSessionId);
            if (!string.IsNullOrEmpty(sessionId))
                builder.AppendHeader("Authorization", "auth.sid " + sessionId);
            return builder;
        }

        public RequestBuilder CreateRequestBuilderWithoutSessionId(string method, string path)
        {
            // The provider is asked for every new builder. A null or empty key adds no header.
            var apiKey = authProvider.GetApiKey();

            return CustomRequestBuilder(method, path).SetHeaderIfNotNullOrEmpty("X-Kontur-Apikey", apiKey);
        }

        /// <summary>
        /// Unlike CreateRequestBuilderWithSessionId, this never falls back to the provider's
        /// session id.
        /// </summary>
        public RequestBuilder CreateRequestBuilderWithGivenSessionId(string method, string path, string givenSessionId)
        {
            var builder = CreateRequestBuilderWithoutSessionId(method, path);
            if (!string.IsNullOrEmpty(givenSessionId))
                builder.AppendHeader("Authorization", "auth.sid " + givenSessionId);

            return builder;
        }

        private static RequestBuilder CustomRequestBuilder(string method, string path)
        {
            return RequestBuilder.StartNew(method, path)
                .AppendAcceptHeader(ContentTypeNames.Json);
        }

        private string GetSessionId(string givenSessionId)
        {
            return givenSessionId ?? authProvider.GetSessionId();
        }
    }
}
