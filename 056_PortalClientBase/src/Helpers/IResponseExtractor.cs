/*
 * Converts a single Response to a ClientResult, typed with a reference-type payload or untyped.
 */
using Kontur.Api.Client;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    public interface IResponseExtractor
    {
        ClientResult<T> ExtractResult<T>(Response response) where T : class;

        ClientResult ExtractResult(Response response);
    }
}
