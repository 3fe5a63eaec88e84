/*
 * Builds a result in priority order: first the given mapper if it accepts the response, then an
 * ErrorResponse parsed from a streamed body, then a generic UnknownError with the status code.
 */
using Portal.Common;

namespace Portal.Enigma.Client;

internal class EnigmaResponseHandler : IServiceResponseHandler
{
    public TResult CreateResult<TResult>(Vostok.Clusterclient.Core.Model.Response response, IResultFactory<TResult> resultFactory, IResponseMapper<TResult> mapper) where TResult : OperationResult
    {
        if (mapper.CanMap(response)) return mapper.Map(response);
        else if (response.HasStream && ((ISerializer)JsonSerializer.Instance).TryDeserialize<ErrorResponse>(response.Stream, out ErrorResponse errorResponse))
        {
            // Only streamed bodies are parsed for error details; a response without a stream goes
            // straight to UnknownError.
            return resultFactory.CreateServiceError((int)response.Code, errorResponse.ErrorStatus, errorResponse.ErrorMessages);
        }
        else return resultFactory.CreateError(OperationStatus.UnknownError, (int)response.Code);
    }
}
