/*
 * Builds a Request from an HTTP method, path prefix and request object.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    public interface IRequestBuilder
    {
        Request BuildRequest(string method, string prefix, object requestObject);
    }
}
