/*
 * Turns a permissions-service response into a typed result: a response the mapper accepts is
 * mapped directly, and otherwise the body is read as an ErrorResponse and becomes either a service
 * error or an unknown error carrying the HTTP status.
 */
using Portal.Common;
using Portal.DataModel.Permissions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Permissions
{
    internal class PermissionsServiceResponseHandler : IServiceResponseHandler
    {
        public TResult CreateResult<TResult>(Response response, IResultFactory<TResult> resultFactory, IResponseMapper<TResult> mapper) where TResult : OperationResult
        {
            // The mapper has priority. For the permissions mappers this means 200 OK; any other
            // status falls through to error parsing.
            if (mapper.CanMap(response))
                return mapper.Map(response);

            var statusCode = (int)response.Code;
            
            var serializer = new Serializer();
            // A new Serializer is created per call to read the error body.
            var errorResponse = serializer.Deserialize<ErrorResponse>(response.Content.ToMemoryStream());

            // If no ErrorResponse could be read, the result is UnknownError with the raw status;
            // otherwise it carries the service's status and messages. For example, a 404 with no
            // error body yields UnknownError with code 404.
            return errorResponse == null
                ? resultFactory.CreateError(OperationStatus.UnknownError, statusCode)
                : resultFactory.CreateServiceError(statusCode, errorResponse.ErrorStatus, errorResponse.ErrorMessages);
        }
    }
}
