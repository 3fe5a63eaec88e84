/*
 * Turns the response to creating a Pandora resource integration into a
 * CreatePandoraResourceResult. Created yields the new resource id read from the body. Conflict
 * yields a service error carrying the id of the resource already in conflict. CanMap is true only
 * for these two codes, and Map throws for any other, so CanMap must be checked first.
 */
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class CreatePandoraResourceResultMapper : IResponseMapper<CreatePandoraResourceResult>
    {
        /// <summary>
        /// The mapper is stateless; one shared instance serves every caller.
        /// </summary>
        public static readonly CreatePandoraResourceResultMapper Instance = new CreatePandoraResourceResultMapper();

        public bool CanMap(Response response)
        {
            return response.Code == ResponseCode.Created ||
                   response.Code == ResponseCode.Conflict;
        }

        public CreatePandoraResourceResult Map(Response response)
        {
            switch (response.Code)
            {
                case ResponseCode.Created:
                {
                    // The Created body is deserialized straight into a PandoraResourceId, not a
                    // wrapper object.
                    var pandoraResourceId = 
                        JsonSerializer.Instance.Deserialize<PandoraResourceId>(response.Content.ToMemoryStream());

                    return CreatePandoraResourceResult.CreateSuccessful(
                        (int) response.Code,
                        pandoraResourceId);
                }
                case ResponseCode.Conflict:
                {
                    // A conflict body includes the existing resource's id, so the caller can see
                    // which resource already holds the integration.
                    var conflictResponse =
                        JsonSerializer.Instance.Deserialize<CreatePandoraResourceErrorResponse>(response.Content.ToMemoryStream());

                    return CreatePandoraResourceResult.CreateServiceError(
                        (int) response.Code,
                        conflictResponse.ErrorStatus,
                        conflictResponse.ErrorMessages,
                        conflictResponse.ConflictingPandoraResourceId);
                }
                default: throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
