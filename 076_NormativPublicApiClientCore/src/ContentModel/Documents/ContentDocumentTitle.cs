/*
 * Components of a document title, held by ContentDocumentMeta.Title.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocumentTitle
    {
        public string Whole { get; set; }

        public string Base { get; set; }

        public string Extension { get; set; }

        public string Part { get; set; }
    }
}
