/*
 * Turns a service response into a typed result. If the mapper accepts the response, its result is
 * returned. Otherwise, a non-empty body that parses as ErrorResponse supplies the status and
 * messages. Failing both, the error is UnknownError, carrying the raw content text as its only
 * message.
 */
using System.Collections.Generic;
using Vostok.Clusterclient.Core.Model;
using Portal.Common;

namespace Portal.BillingAccounts
{
    internal class AccountsServiceResponseHandler : IServiceResponseHandler
    {
        public TResult CreateResult<TResult>(Response response, IResultFactory<TResult> resultFactory, IResponseMapper<TResult> mapper) where TResult : OperationResult
        {
            if (mapper.CanMap(response))
                return mapper.Map(response);

            if (response.Content.Length > 0 && JsonSerializer.Instance.TryDeserialize<ErrorResponse>(response.Content.ToMemoryStream(), out var errorResponse))
                return resultFactory.CreateServiceError((int) response.Code, errorResponse.ErrorStatus, errorResponse.ErrorMessages);

            return resultFactory.CreateServiceError((int) response.Code, ErrorStatus.UnknownError,
                new List<string> { response.Content.ToString() });
        }
    }
}
