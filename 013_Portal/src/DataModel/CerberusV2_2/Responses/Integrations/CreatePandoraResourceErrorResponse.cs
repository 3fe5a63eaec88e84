/*
 * ErrorResponse subtype that adds one settable property, ConflictingPandoraResourceId, carrying a
 * PandoraResourceId alongside the base error data.
 */
using Portal.Common;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource;

namespace Portal.DataModel.CerberusV2_2.Responses.Integrations
{
    internal class CreatePandoraResourceErrorResponse : ErrorResponse
    {
        public PandoraResourceId ConflictingPandoraResourceId { get; set; }
    }
}
