/*
 * One attachment of a document; ModuleId and AttachmentName are the two values GetAttachment
 * takes.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocumentAttachmentInfo
    {
        public int ModuleId { get; set; }

        public string AttachmentName { get; set; }

        public int ContentSize { get; set; }

        public string Extension { get; set; }

        public int Class { get; set; }
    }
}
