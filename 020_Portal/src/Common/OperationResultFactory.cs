/*
 * Adapts the static error factories of the untyped and typed operation results to IResultFactory.
 * Response handlers can then build errors of either kind without knowing which one they have.
 */
using System.Collections.Generic;

namespace Portal.Common
{
    internal class OperationResultFactory : IResultFactory<OperationResult>
    {
        /// <summary>
        /// The factory holds no state, so one shared instance serves all callers.
        /// </summary>
        public static readonly OperationResultFactory Instance = new OperationResultFactory();

        public OperationResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return OperationResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public OperationResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return OperationResult.CreateError(status, responseCode);
        }
    }

    internal class OperationResultFactory<T> : IResultFactory<OperationResult<T>>
    {
        /// <summary>
        /// As a static field of a generic class, Instance exists once per type argument:
        /// OperationResultFactory&lt;string&gt; and OperationResultFactory&lt;int&gt; hold
        /// different objects.
        /// </summary>
        public static readonly OperationResultFactory<T> Instance = new OperationResultFactory<T>();

        public OperationResult<T> CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return OperationResult<T>.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public OperationResult<T> CreateError(OperationStatus status, int? responseCode = null)
        {
            return OperationResult<T>.CreateError(status, responseCode);
        }
    }
}
