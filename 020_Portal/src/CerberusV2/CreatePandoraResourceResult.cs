/*
 * Holds the outcome of creating a Pandora resource: the new id, which can be read only after
 * success, and, on a service error, an optional id of a conflicting resource. Static creators fill
 * the fields for success, service error or other failure.
 */
using System.Collections.Generic;
using Portal.Common;
using Portal.DataModel.CerberusV2;

namespace Portal.CerberusV2
{
    public class CreatePandoraResourceResult : OperationResult
    {
        private readonly PandoraResourceId response;

        /// <summary>
        /// ConflictingPandoraResourceId is readable without a success check.
        /// </summary>
        public PandoraResourceId ConflictingPandoraResourceId { get; }

        internal CreatePandoraResourceResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus, IList<string> serviceErrorMessages, 
                                            PandoraResourceId response, PandoraResourceId conflictingPandoraResourceId = null) :
            base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            // It is set only through CreateServiceError's last argument and is null otherwise.
            this.ConflictingPandoraResourceId = conflictingPandoraResourceId;
        }

        public static CreatePandoraResourceResult CreateSuccessful(int responseCode)
        {
            // This overload stores a null response.
            return new CreatePandoraResourceResult(OperationStatus.Success, responseCode, null, null, null);
        }

        public static CreatePandoraResourceResult CreateSuccessful(int responseCode, PandoraResourceId response)
        {
            return new CreatePandoraResourceResult(OperationStatus.Success, responseCode, null, null, response);
        }

        public static CreatePandoraResourceResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages, PandoraResourceId conflictedPandoraResourceId = null)
        {
            return new CreatePandoraResourceResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null, conflictedPandoraResourceId);
        }

        public static CreatePandoraResourceResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return new CreatePandoraResourceResult(status, responseCode, null, null, null);
        }

        public PandoraResourceId Response
        {
            get
            {
                // The success check runs before the stored id is returned.
                EnsureSuccess();
                return response;
            }
        }
    }
}
