/*
 * Turns a cluster client Response into an operation result. A service-specific mapper gets first
 * choice, then a JSON error body, and as a last resort a bare unknown error.
 */
using Vostok.Clusterclient.Core.Model;

namespace Portal.Common
{
    internal class DefaultServiceResponseHandler : IServiceResponseHandler
    {
        public TResult CreateResult<TResult>(Response response, IResultFactory<TResult> resultFactory, IResponseMapper<TResult> mapper) where TResult : OperationResult
        {
            if (mapper.CanMap(response))
            {
                return mapper.Map(response);
            }
            else
            {
                // The length check keeps an empty body out of deserialization. For example, a 404
                // with no body falls through to CreateError(UnknownError, 404).
                if (response.Content.Length > 0
                    && JsonSerializer.Instance.TryDeserialize<ErrorResponse>(response.Content.ToMemoryStream(), out var errorResponse))
                {
                    return resultFactory.CreateServiceError((int)response.Code, errorResponse.ErrorStatus, errorResponse.ErrorMessages);
                }
                return resultFactory.CreateError(OperationStatus.UnknownError, (int)response.Code);
            }
        }
    }
}
