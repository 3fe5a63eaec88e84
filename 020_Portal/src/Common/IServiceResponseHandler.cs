using Vostok.Clusterclient.Core.Model;

namespace Portal.Common
{
    internal interface IServiceResponseHandler
    {
        TResult CreateResult<TResult>(Response response, IResultFactory<TResult> resultFactory, IResponseMapper<TResult> mapper) where TResult : OperationResult;
    }
}
