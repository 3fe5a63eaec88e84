/*
 * Holds the outcome of a Cerberus role check: the base status fields, a response that can be read
 * only after success, and, for service errors, an optional fix URL and a list of violations. The
 * static creators set these fields by case. Success sets the response, service error sets the
 * error details, and other failures set only the status and an optional code.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.CerberusV2;

namespace Portal.CerberusV2
{
    public class CheckRolesResult : OperationResult
    {
        private readonly CheckRolesResponse response;

        internal CheckRolesResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages, 
                                            CheckRolesResponse response, string errorFixUrl = null, List<IViolation> violations = null) :
            base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            this.ErrorFixUrl = errorFixUrl;
            this.Violations = violations;
        }

        public string ErrorFixUrl { get; }

        public List<IViolation> Violations { get; }

        public CheckRolesResponse Response
        {
            get
            {
                // EnsureSuccess runs before the stored response is returned, so a failure is not
                // read as an empty response.
                EnsureSuccess();
                return response;
            }
        }

        public static CheckRolesResult CreateSuccessful(int responseCode)
        {
            // This success overload stores a null response.
            return new CheckRolesResult(OperationStatus.Success, responseCode, null, null, null);
        }

        public static CheckRolesResult CreateSuccessful(int responseCode, CheckRolesResponse response)
        {
            return new CheckRolesResult(OperationStatus.Success, responseCode, null, null, response);
        }

        /// <summary>
        /// Only this creator sets ErrorFixUrl and Violations; every other path leaves them null.
        /// </summary>
        public static CheckRolesResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages, string errorFixUrl = null, List<IViolation> violations = null)
        {
            return new CheckRolesResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null, errorFixUrl, violations);
        }

        public static CheckRolesResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return new CheckRolesResult(status, responseCode, null, null, null);
        }
    }
}
