/*
 * Holds the outcome of an objects check: the status, service code and errors from OperationResult,
 * plus an optional CheckObjectsResponse on success. The response sits in a private field and is
 * handed out only through Response, which calls EnsureSuccess first. Service-error results can
 * also carry a fix URL and violations. The internal factory passes only code, status and messages,
 * so results built through it leave those two null.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.CerberusV2;

namespace Portal.CerberusV2
{
    public class CheckObjectsResult : OperationResult
    {
        private readonly CheckObjectsResponse response;

        internal CheckObjectsResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages, CheckObjectsResponse response, string errorFixUrl = null, List<IViolation> violations = null)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            
            this.response = response;
            ErrorFixUrl = errorFixUrl;
            Violations = violations;
        }

        public string ErrorFixUrl { get; }

        public List<IViolation> Violations { get; }
        
        /// <summary>
        /// Calls EnsureSuccess before returning the stored response; what happens on a non-success
        /// status is decided in OperationResult.
        /// </summary>
        public CheckObjectsResponse Response
        {
            get
            {
                EnsureSuccess();
                return response;
            }
        }
        
        /// <summary>
        /// Success without a body: Response on such a result returns null.
        /// </summary>
        public static CheckObjectsResult CreateSuccessful(int responseCode) => new(OperationStatus.Success, responseCode, null, null, null);
        public static CheckObjectsResult CreateSuccessful(int responseCode, CheckObjectsResponse response) => new(OperationStatus.Success, responseCode, null, null, response);
        /// <summary>
        /// Error results never store a response; the null here fills the response parameter, ahead
        /// of the fix URL and violations.
        /// </summary>
        public static CheckObjectsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages, string errorFixUrl = null, List<IViolation> violations = null)
            => new(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null, errorFixUrl, violations);

        public static CheckObjectsResult CreateError(OperationStatus status, int? responseCode = null) => new(status, responseCode, null, null, null);
    }
    
    
    internal class CheckObjectsResultFactory : IResultFactory<CheckObjectsResult>
    {
        public static readonly CheckObjectsResultFactory Instance = new();
        
        public CheckObjectsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages) => CheckObjectsResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        public CheckObjectsResult CreateError(OperationStatus status, int? responseCode = null) => CheckObjectsResult.CreateError(status, responseCode);
    }
}
