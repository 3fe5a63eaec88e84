/*
 * Lets generic code build PatchResult errors through IResultFactory<PatchResult> by forwarding to
 * PatchResult's static CreateServiceError and CreateError. The shared Instance holds no state, and
 * results made here never carry Requisites.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Requisites
{
    internal class PatchResultFactory : IResultFactory<PatchResult>
    {
        public static readonly PatchResultFactory Instance = new PatchResultFactory();

        public PatchResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string>? errorMessages)
        {
            return PatchResult.CreateServiceError(responseCode, errorStatus, errorMessages);
        }

        public PatchResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return PatchResult.CreateError(status, responseCode);
        }
    }
}
