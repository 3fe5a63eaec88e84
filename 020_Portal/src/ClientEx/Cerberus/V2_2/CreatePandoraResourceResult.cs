/*
 * Wraps the outcome of a resource-creation call in an OperationResult. A success may carry the
 * created PandoraResourceId, and a service error may carry the id that the resource is already
 * bound to. The static factories decide which constructor arguments are filled for each status.
 * Response runs EnsureSuccess before it hands out the stored id.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.ClientEx.Cerberus.V2_2
{
    using DataModel.CerberusV2_2.Entities.Integrations.PandoraResource;
    
    public class CreatePandoraResourceResult: OperationResult
    {
        private readonly PandoraResourceId response;

        /// <summary>
        /// В случае если получили ошибку с кодом PandoraResourceAlreadyLinkedError в этом значении содержится PandoraResourceId,
        /// к которому сейчас привязан Pandora-ресурс.
        /// </summary>
        public PandoraResourceId ConflictingPandoraResourceId { get; }

        internal CreatePandoraResourceResult(OperationStatus status, int? serviceResponseCode, ErrorStatus? serviceErrorStatus,
            IList<string> serviceErrorMessages, PandoraResourceId response, PandoraResourceId conflictingPandoraResourceId = null)
            : base(status, serviceResponseCode, serviceErrorStatus, serviceErrorMessages)
        {
            this.response = response;
            ConflictingPandoraResourceId = conflictingPandoraResourceId;
        }

        /// <summary>
        /// A success without a body, so after EnsureSuccess the Response getter returns null.
        /// </summary>
        public static CreatePandoraResourceResult CreateSuccessful(int responseCode)
        {
            return new CreatePandoraResourceResult(OperationStatus.Success, responseCode, null, null, null);
        }
        
        public static CreatePandoraResourceResult CreateSuccessful(int responseCode, PandoraResourceId response)
        {
            return new CreatePandoraResourceResult(OperationStatus.Success, responseCode, null, null, response);
        }

        /// <summary>
        /// Only service errors carry a conflicting id; both success factories and CreateError leave
        /// it null.
        /// </summary>
        public static CreatePandoraResourceResult CreateServiceError(int responseCode, ErrorStatus errorStatus, 
            IList<string> errorMessages, PandoraResourceId conflictedPandoraResourceId = null)
        {
            return new CreatePandoraResourceResult(OperationStatus.ServiceError, responseCode, errorStatus, errorMessages, null, conflictedPandoraResourceId);
        }
        
        /// <summary>
        /// Builds a failure with any status: the error status, the messages and both ids stay null,
        /// and the response code is optional.
        /// </summary>
        public static CreatePandoraResourceResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return new CreatePandoraResourceResult(status, responseCode, null, null, null);
        }

        /// <summary>
        /// Reading the id is guarded by EnsureSuccess, whereas ConflictingPandoraResourceId is read
        /// without that check.
        /// </summary>
        public PandoraResourceId Response
        {
            get
            {
                EnsureSuccess();
                return response;
            }
        }
    }
}
