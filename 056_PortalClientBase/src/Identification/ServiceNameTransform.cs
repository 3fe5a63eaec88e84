/*
 * Adds a service name header to each outgoing request, fetching the name asynchronously from a
 * delegate supplied at construction. The delegate runs only when the header is not already
 * present.
 */
using System;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Transforms;

namespace Portal.Client.Base.Identification
{
    internal class ServiceNameTransform : IAsyncRequestTransform, IRequestTransformMetadata
    {
        internal readonly Func<Task<string>> GetServiceNameTaskFunc;

        public ServiceNameTransform(Func<Task<string>> getServiceNameTaskFunc)
        {
            GetServiceNameTaskFunc = getServiceNameTaskFunc;
        }

        public async Task<Request> TransformAsync(Request request)
        {
            // An existing header wins, and the delegate is not invoked in that case.
            if (request.Headers?["Service-Name"] != null)
                return request;

            // A null delegate, or one that returns a null task, leaves the request unchanged.
            var getServiceNameTask = GetServiceNameTaskFunc?.Invoke();
            if (getServiceNameTask == null)
                return request;

            var apiKey = await getServiceNameTask.ConfigureAwait(false);
            // The fetched value is the service name; if it is null or empty, the request is
            // returned without the header.
            return string.IsNullOrEmpty(apiKey) ? request : request.WithHeader("Service-Name", apiKey);
        }
    }
}
