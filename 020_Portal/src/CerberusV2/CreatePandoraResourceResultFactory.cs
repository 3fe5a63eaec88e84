/*
 * Adapts CreatePandoraResourceResult to IResultFactory, and exposes one stateless shared instance
 * for the sender.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.CerberusV2
{
    internal class CreatePandoraResourceResultFactory : IResultFactory<CreatePandoraResourceResult>
    {
        public CreatePandoraResourceResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
        {
            // A null conflicting id is always passed, so service errors built here never name a
            // conflicting resource.
            return CreatePandoraResourceResult.CreateServiceError(responseCode, errorStatus, errorMessages, null);
        }

        public CreatePandoraResourceResult CreateError(OperationStatus status, int? responseCode = null)
        {
            return CreatePandoraResourceResult.CreateError(status, responseCode);
        }

        public static readonly CreatePandoraResourceResultFactory Instance = new CreatePandoraResourceResultFactory();
    }
}
