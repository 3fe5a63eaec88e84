/*
 * Result of an operations check: it wraps OperationResult with an optional CheckOperationsResponse
 * and an error fix URL, and is built through static Create methods. The internal
 * CheckOperationsResultFactory maps IResultFactory calls onto those methods, so it can be used
 * only inside this assembly.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    public class CheckOperationsResult : OperationResult
    {
        private readonly CheckOperationsResponse response;

        /// <summary>
        /// Only the second CreateSuccessful stores a response, and only CreateServiceError stores a
        /// URL.
        /// </summary>
        internal CheckOperationsResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus,
            IList<string> serviceErrorMessages, CheckOperationsResponse response,
            string errorFixUrl = null) :
            base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            ErrorFixUrl = errorFixUrl;
        }

        /// <summary>
        /// Success with no body; Response then returns null.
        /// </summary>
        public static CheckOperationsResult CreateSuccessful(int responseCode) =>
            new CheckOperationsResult(OperationStatus.Success, responseCode, null, null, null);

        public static CheckOperationsResult CreateSuccessful(int responseCode, CheckOperationsResponse response) =>
            new CheckOperationsResult(OperationStatus.Success, responseCode, null, null, response);

        public static CheckOperationsResult CreateServiceError(int responseCode, ErrorStatus errorStatus,
            IList<string> errorMessages, string errorFixUrl = null) =>
            new CheckOperationsResult(OperationStatus.ServiceError,
                responseCode, errorStatus, errorMessages, null, errorFixUrl);
            
        /// <summary>
        /// The status comes from the caller, so this form covers any failure status other than a
        /// service error; no messages are kept.
        /// </summary>
        public static CheckOperationsResult CreateError(OperationStatus status, int? responseCode = null) =>
            new CheckOperationsResult(status, responseCode, null, null, null);

        public string ErrorFixUrl { get; }

        /// <summary>
        /// The base class's EnsureSuccess check runs before the stored response is returned.
        /// </summary>
        public CheckOperationsResponse Response
        {
            get
            {
                EnsureSuccess();
                return response;
            }
        }
    }

    internal class CheckOperationsResultFactory : IResultFactory<CheckOperationsResult>
    {
        /// <summary>
        /// One shared, stateless instance.
        /// </summary>
        public static readonly CheckOperationsResultFactory Instance = new CheckOperationsResultFactory();

        /// <summary>
        /// Leaves errorFixUrl at its default of null.
        /// </summary>
        public CheckOperationsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return CheckOperationsResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public CheckOperationsResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return CheckOperationsResult.CreateError(status, responseCode);
        }
    }
}
