/*
 * Represents the outcome of a patch call and can carry a Requisites object next to the
 * OperationResult status and service error details. The static factories are the only way to build
 * it. Only CreateRejectedByFilter stores requisites, reporting them with ServiceError and
 * ErrorStatus.RejectedByFilter, while the other three factories leave Requisites null.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Requisites
{
    public sealed class PatchResult : OperationResult
    {
        private PatchResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages, Requisites requisites)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            Requisites = requisites;
        }

        public static PatchResult CreateSuccessful(int responseCode)
        {
            return new PatchResult(OperationStatus.Success, responseCode, null, null, null);
        }

        public static PatchResult CreateRejectedByFilter(int responseCode, IList<string> errorMessages, Requisites requisites)
        {
            return new PatchResult(OperationStatus.ServiceError, responseCode, ErrorStatus.RejectedByFilter, errorMessages, requisites);
        }

        public static PatchResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string>? errorMessages)
        {
            return new PatchResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null);
        }

        public static PatchResult CreateError(OperationStatus status, int? responseCode = null)
        {
            // responseCode defaults to null, so a result made by CreateError(status) carries no
            // service response code.
            return new PatchResult(status, responseCode, null, null, null);
        }

        public Requisites Requisites { get; }
    }
}
