/*
 * Module and document id pair held by ContentDocumentMeta.CancellingInfo.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocumentCancellingInfo
    {
        public int ModuleId { get; set; }

        public int DocumentId { get; set; }
    }
}
