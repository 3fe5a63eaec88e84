/*
 * Base for extractors that read a successful response as JSON into the requested type. On failure
 * they try to parse the body as the error model TErrorModel, which a subclass converts into a
 * client Error. The ClusterResult overloads only unwrap the response and delegate.
 */
using Kontur.Api.Client;
using Kontur.Api.Client.Errors;
using Kontur.Api.Client.Vostok.Extensions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    public abstract class JsonResponseExtractor<TErrorModel> : IResponseExtractor, IClusterResultExtractor
    {
        /// <summary>
        /// The status code is kept on success as well as on failure.
        /// </summary>
        public ClientResult<T> ExtractResult<T>(Response response) where T: class 
            => response.IsSuccessful
                ? ClientResults.Success(response.ReadAs<T>(JsonContentSerializer.Instance), (int)response.Code)
                : ExtractError<T>(response);

        public ClientResult ExtractResult(Response response)
            => response.IsSuccessful
                ? ClientResults.Success((int)response.Code)
                : ExtractError<bool>(response);

        public ClientResult<T> ExtractResult<T>(ClusterResult clusterResult) where T: class
            => ExtractResult<T>(clusterResult.Response);

        public ClientResult ExtractResult(ClusterResult clusterResult) => ExtractResult(clusterResult.Response);

        /// <summary>
        /// If the error body cannot be parsed as TErrorModel, the failure still carries the status
        /// code but no Error.
        /// </summary>
        private ClientResult<T> ExtractError<T>(Response response) =>
            response.TryReadAs<TErrorModel>(JsonContentSerializer.Instance, out var legacyLegacyErrorResponse,
                out _)
                ? ClientResults.Failure<T>(ConvertError(legacyLegacyErrorResponse), (int)response.Code)
                : ClientResults.Failure<T>((int)response.Code);
        protected abstract Error ConvertError(TErrorModel legacyResponse);
    }
}
