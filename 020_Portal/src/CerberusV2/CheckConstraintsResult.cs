/*
 * Wraps the outcome of a constraints check as an OperationResult that, on a service error, can
 * also carry a fix URL and a list of violations. The constructor is internal, so other assemblies
 * build results through the static Create methods. The factory exposes two of them through
 * IResultFactory so generic callers can produce error results. Its service-error path passes no
 * fix URL or violations, so those stay null.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.CerberusV2;

namespace Portal.CerberusV2
{
    public class CheckConstraintsResult : OperationResult
    {
        internal CheckConstraintsResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages, string errorFixUrl = null, List<IViolation> violations = null)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            ErrorFixUrl = errorFixUrl;
            Violations = violations;
        }

        public string ErrorFixUrl { get; }

        public List<IViolation> Violations { get; }

        /// <summary>
        /// A success keeps the response code but leaves the error status, messages, fix URL and
        /// violations null.
        /// </summary>
        public static CheckConstraintsResult CreateSuccessful(int responseCode) => new(OperationStatus.Success, responseCode, null, null);

        public static CheckConstraintsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages, string errorFixUrl = null, List<IViolation> violations = null)
            => new(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, errorFixUrl, violations);

        /// <summary>
        /// Used for failures that carry no service error details, so the response code is optional
        /// and messages stay null.
        /// </summary>
        public static CheckConstraintsResult CreateError(OperationStatus status, int? responseCode = null) => new(status, responseCode, null, null);
    }
    
    
    public class CheckConstraintsResultFactory : IResultFactory<CheckConstraintsResult>
    {
        public static readonly CheckConstraintsResultFactory Instance = new();

        public CheckConstraintsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages) => CheckConstraintsResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        public CheckConstraintsResult CreateError(OperationStatus status, int? responseCode = null) => CheckConstraintsResult.CreateError(status, responseCode);
    }
}
