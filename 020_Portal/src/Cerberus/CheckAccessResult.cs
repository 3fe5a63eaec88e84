/*
 * Result of an access check: an OperationResult that also carries a CheckAccessResponse and an
 * optional URL attached to errors. Static Create methods build the success, service-error and
 * other-failure forms. CheckAccessResultFactory exposes the error forms through IResultFactory, so
 * code that is generic over the result type can build failed CheckAccessResult values.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    public class CheckAccessResult : OperationResult
    {
        private readonly CheckAccessResponse response;

        /// <summary>
        /// The constructor is internal, so instances come from the static Create methods. A
        /// response is stored only on the success path; every error path passes null.
        /// </summary>
        internal CheckAccessResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus,
            IList<string> serviceErrorMessages, CheckAccessResponse response,
            string errorFixUrl = null) :
            base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            ErrorFixUrl = errorFixUrl;
        }

        /// <summary>
        /// Success with no body; Response then returns null.
        /// </summary>
        public static CheckAccessResult CreateSuccessful(int responseCode) =>
            new CheckAccessResult(OperationStatus.Success, responseCode, null, null, null);

        public static CheckAccessResult CreateSuccessful(int responseCode, CheckAccessResponse response) =>
            new CheckAccessResult(OperationStatus.Success, responseCode, null, null, response);

        /// <summary>
        /// This is the only form that carries errorFixUrl.
        /// </summary>
        public static CheckAccessResult CreateServiceError(int responseCode, ErrorStatus errorStatus,
            IList<string> errorMessages, string errorFixUrl = null) =>
            new CheckAccessResult(OperationStatus.ServiceError,
                responseCode, errorStatus, errorMessages, null, errorFixUrl);
            
        public static CheckAccessResult CreateError(OperationStatus status, int? responseCode = null) =>
            new CheckAccessResult(status, responseCode, null, null, null);

        public string ErrorFixUrl { get; }

        /// <summary>
        /// The stored response is returned only after the base class's EnsureSuccess check runs.
        /// </summary>
        public CheckAccessResponse Response
        {
            get
            {
                EnsureSuccess();
                return response;
            }
        }
    }

    public class CheckAccessResultFactory : IResultFactory<CheckAccessResult>
    {
        /// <summary>
        /// One shared instance; the factory holds no state.
        /// </summary>
        public static readonly CheckAccessResultFactory Instance = new CheckAccessResultFactory();

        /// <summary>
        /// No errorFixUrl is passed, so results built here have none.
        /// </summary>
        public CheckAccessResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return CheckAccessResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public CheckAccessResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return CheckAccessResult.CreateError(status, responseCode);
        }
    }
}
