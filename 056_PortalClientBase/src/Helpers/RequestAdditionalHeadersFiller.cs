/*
 * A request transform that sets every header from a dictionary supplied at construction on each
 * request.
 */
using System.Collections.Generic;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Transforms;

namespace Portal.Client.Base.Helpers
{
    internal class RequestAdditionalHeadersFiller : IRequestTransform, IRequestTransformMetadata
    {
        private readonly Dictionary<string, string> additionalHeaders;

        public RequestAdditionalHeadersFiller(Dictionary<string, string> additionalHeaders)
        {
            this.additionalHeaders = additionalHeaders;
        }

        public Request Transform(Request request)
        {
            // Unlike the async header transforms, it does not skip headers the request already
            // has. WithHeader returns a new request, so the variable is reassigned on each step.
            foreach (var keyValuePair in additionalHeaders)
                request = request.WithHeader(keyValuePair.Key, keyValuePair.Value);

            return request;
        }
    }
}
