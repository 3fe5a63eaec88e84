/*
 * Fluent builder for an HTTP request. Each setter returns the builder for chaining, until Build
 * yields the request to send.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using Vostok.Clusterclient.Core.Strategies;

namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    [PublicAPI]
    public interface IApiRequestBuilder
    {
        IApiRequestBuilder AddQueryParameter<T>(string key, T value);

        IApiRequestBuilder AddQueryParameter<T>(string key, T[] values);

        IApiRequestBuilder AddHeader(string key, string value);

        IApiRequestBuilder SetTimeout(int timeoutInMills);

        IApiRequestBuilder SetBody(byte[] bytes, string contentTypeString);
        
        IApiRequestBuilder SetRequestStrategy(IRequestStrategy strategy);

        /// <summary>
        /// The only async step; await it before chaining further, since it returns the builder
        /// inside a Task.
        /// </summary>
        Task<IApiRequestBuilder> SetFileAsync(string fileName, byte[] fileBody, string fileContentType);

        IBuiltApiRequest Build();
    }
}
