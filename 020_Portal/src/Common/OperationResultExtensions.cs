/*
 * Re-types a result's payload while keeping its status and error details unchanged.
 */
using System;

namespace Portal.Common
{
    public static class OperationResultExtensions
    {
        public static OperationResult<TResult> AsResult<TResponse, TResult>(
            this OperationResult<TResponse> operationResult, Func<TResponse, TResult> convert)
        {
            // convert runs only on success; a failure gets default(TResult) without convert being
            // called.
            return operationResult.IsSuccessful()
                ? new OperationResult<TResult>(operationResult, convert(operationResult.Response))
                : new OperationResult<TResult>(operationResult, default(TResult));
        }
    }
}
