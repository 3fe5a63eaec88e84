/*
 * Catalogue returned by GetStructure: modules, statuses, organs and document types, each as an
 * array of records.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Structure
{
    public class ContentStructure
    {
        public ContentModule[] Modules { get; set; }

        public ContentDocumentStatus[] Statuses { get; set; }

        public ContentDocumentOrgan[] Organs { get; set; }

        public ContentDocumentType[] Types { get; set; }
    }
}
