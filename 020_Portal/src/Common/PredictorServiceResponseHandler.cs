/*
 * Turns predictor HTTP responses into results: mappable responses go through the mapper, and
 * everything else is read as an error body.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.DataModel.Permissions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Common
{
    internal class PredictorServiceResponseHandler : IServiceResponseHandler
    {
        public TResult CreateResult<TResult>(Response response, IResultFactory<TResult> resultFactory, IResponseMapper<TResult> mapper) where TResult : OperationResult
        {
            // When the mapper accepts the response (a 200 for the predictor mappers), its result
            // is returned and the body is not inspected further.
            if (mapper.CanMap(response))
                return mapper.Map(response);

            var sCode = (int)response.Code;

            var serializer = new Serializer();
            // Non-mapped responses are read as an ErrorResponse with the Serializer.
            var error = serializer.Deserialize<ErrorResponse>(response.Content.ToMemoryStream());
            // If no error body can be read, the result is UnknownError with the HTTP code kept.
            if (error == null)
                return resultFactory.CreateError(OperationStatus.UnknownError, sCode);

            return resultFactory.CreateServiceError(sCode, error.ErrorStatus, error.ErrorMessages);
        }
    }
}
