/*
 * Builds authenticated POST requests to the three predictor endpoints. Each carries the raw
 * certificate bytes as its body, and FindUsers also adds a service query parameter. Session-id
 * builders are used with a null id.
 */
using Omon.Security.X509;
using Portal.ClientEx.Common;
using Portal.ClientEx.Predictor;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Common
{
    public class PredictorRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public PredictorRequestFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        public Request FindUser(X509Certificate cert)
        {
            // The session id is passed as null, so no caller session is attached.
            var builder = builderFactory.CreateRequestBuilderWithSessionId("POST", PredictorPaths.FindUser, null);
            var request = builder
                         .SetBody(cert.RawData)
                         .Build();
            return request;
        }

        /// <summary>
        /// The service defaults to "Legacy", matching the obsolete client overloads.
        /// </summary>
        public Request FindUsers(X509Certificate cert, string service = "Legacy")
        {
            return builderFactory.CreateRequestBuilderWithSessionId("POST", PredictorPaths.FindUsers, null)
                                 .SetBody(cert.RawData)
                                 .AppendToQuery("service", service)
                                 .Build();
        }

        public Request FindAbonent(X509Certificate cert)
        {
            // Same shape as FindUser; only the endpoint path differs.
            var builder = builderFactory.CreateRequestBuilderWithSessionId("POST", PredictorPaths.FindAbonent, null);
            var request = builder
                         .SetBody(cert.RawData)
                         .Build();
            return request;
        }

    }
}
