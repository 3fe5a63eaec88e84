/*
 * Result of an objects check, built like the other Cerberus results, but it also carries a list of
 * IObjectsConstraints that can come with either a success or a service error.
 * CheckObjectsResultFactory builds the error forms for code that works through IResultFactory.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    public class CheckObjectsResult : OperationResult
    {
        private readonly CheckObjectsResponse response;

        /// <summary>
        /// Only the second CreateSuccessful sets Response, and only CreateServiceError sets
        /// ErrorFixUrl. Constraints can be set by either of those two. All three stay null
        /// otherwise.
        /// </summary>
        internal CheckObjectsResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus,
            IList<string> serviceErrorMessages, CheckObjectsResponse response, 
            string errorFixUrl = null, List<IObjectsConstraints> constraints = null) 
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            ErrorFixUrl = errorFixUrl;
            Constraints = constraints;
        }

        /// <summary>
        /// Leaves both the response and the constraints null.
        /// </summary>
        public static CheckObjectsResult CreateSuccessful(int responseCode) =>
            new CheckObjectsResult(OperationStatus.Success, responseCode, null, null, null);
        
        public static CheckObjectsResult CreateSuccessful(int responseCode, CheckObjectsResponse response, 
            List<IObjectsConstraints> constraints = null) =>
            new CheckObjectsResult(OperationStatus.Success, responseCode, null, null, response, 
                null, constraints);

        public static CheckObjectsResult CreateServiceError(int responseCode, ErrorStatus errorStatus,
            IList<string> errorMessages, string errorFixUrl = null, List<IObjectsConstraints> constraints = null) =>
            new CheckObjectsResult(OperationStatus.ServiceError,
                responseCode, errorStatus, errorMessages, null, errorFixUrl, constraints);

        /// <summary>
        /// Other failures carry no messages, response, URL or constraints, and responseCode is
        /// optional.
        /// </summary>
        public static CheckObjectsResult CreateError(OperationStatus status, int? responseCode = null) =>
            new CheckObjectsResult(status, responseCode, null, null, null);

        public string ErrorFixUrl { get; }

        public List<IObjectsConstraints> Constraints { get; }

        /// <summary>
        /// Reading Response runs the base class's EnsureSuccess check first.
        /// </summary>
        public CheckObjectsResponse Response
        {
            get
            {
                EnsureSuccess();
                return response;
            }
        }
    }

    public class CheckObjectsResultFactory : IResultFactory<CheckObjectsResult>
    {
        /// <summary>
        /// One shared, stateless instance.
        /// </summary>
        public static readonly CheckObjectsResultFactory Instance = new CheckObjectsResultFactory();

        /// <summary>
        /// Passes null explicitly for both the fix URL and the constraints.
        /// </summary>
        public CheckObjectsResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            return CheckObjectsResult.CreateServiceError(responseCode, errorStatus, errorMessages, null, null);
        }

        public CheckObjectsResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return CheckObjectsResult.CreateError(status, responseCode);
        }
    }
}
