/*
 * Maps a create-resource response to a CreatePandoraResourceResult. CanMap accepts only 201 and
 * 409. Map reads the body as a stream, into either the new resource id or an error body that names
 * the conflicting resource.
 */
using Vostok.Clusterclient.Core.Model;
using Portal.Common;
using Portal.ClientEx.Cerberus.V2_2;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource;
using Portal.DataModel.CerberusV2_2.Responses.Integrations;

namespace Portal.ClientEx.Cerberus.Mappers.V2_2;

internal class CreatePandoraResourceResultMapper : IResponseMapper<CreatePandoraResourceResult>
{
    public bool CanMap(Response response) => response.Code is ResponseCode.Created or ResponseCode.Conflict;

    public CreatePandoraResourceResult Map(Response response)
    {
        switch (response.Code)
        {
            case ResponseCode.Created:
                var pandoraResourceId = JsonSerializer.Instance.Deserialize<PandoraResourceId>(
                    response.Content.ToMemoryStream()
                );
                // The actual code, 201, is stored with the result.
                return CreatePandoraResourceResult.CreateSuccessful((int) response.Code, pandoraResourceId);
            
            case ResponseCode.Conflict:
                var conflictResponse = JsonSerializer.Instance.Deserialize<CreatePandoraResourceErrorResponse>(
                    response.Content.ToMemoryStream()
                );
                // Keeps the conflicting resource id from the body next to the error status and
                // messages.
                return CreatePandoraResourceResult.CreateServiceError(
                    (int) response.Code,
                    conflictResponse.ErrorStatus,
                    conflictResponse.ErrorMessages,
                    conflictResponse.ConflictingPandoraResourceId
                );
            
            // Reached only if Map is called for a code that CanMap rejects.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    
    public static readonly CreatePandoraResourceResultMapper Instance = new CreatePandoraResourceResultMapper();
}
