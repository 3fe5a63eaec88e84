/*
 * Full document returned by GetDocument: the metadata inherited from ContentDocumentMeta plus
 * text, annotations, index data and an optional piece.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocument : ContentDocumentMeta
    {
        public string Annotation { get; set; }

        public string ShortAnnotation { get; set; }

        public string PropertiesHtml { get; set; }

        public string IndexJson { get; set; }

        public string Text { get; set; }

        public int MaxMarkerLength { get; set; }

        public ContentDocumentPiece Piece { get; set; }
    }
}
