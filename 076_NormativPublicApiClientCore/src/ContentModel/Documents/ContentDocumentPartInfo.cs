/*
 * Reference to another part of a document: its id pair and part name.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocumentPartInfo
    {
        public int ModuleId { get; set; }

        public int DocumentId { get; set; }

        public string PartName { get; set; }
    }
}
