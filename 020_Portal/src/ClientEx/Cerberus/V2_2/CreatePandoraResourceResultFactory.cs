/*
 * Adapts CreatePandoraResourceResult to IResultFactory for generic error paths. The service-error
 * form passes null as the conflicting resource id because these inputs carry none.
 */
using Portal.Common;

namespace Portal.ClientEx.Cerberus.V2_2;

internal class CreatePandoraResourceResultFactory : IResultFactory<CreatePandoraResourceResult>
{
    public CreatePandoraResourceResult CreateServiceError(int responseCode, ErrorStatus errorStatus, IList<string> errorMessages)
    {
        return CreatePandoraResourceResult.CreateServiceError(responseCode, errorStatus, errorMessages, null);
    }

    public CreatePandoraResourceResult CreateError(OperationStatus status, int? responseCode = null) => CreatePandoraResourceResult.CreateError(status, responseCode);

    public static readonly CreatePandoraResourceResultFactory Instance = new CreatePandoraResourceResultFactory();
}
