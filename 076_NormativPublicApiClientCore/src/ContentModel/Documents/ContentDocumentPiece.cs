/*
 * Fragment of a document's text with its id, name and anchor, held by ContentDocument.Piece.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class ContentDocumentPiece
    {
        public string PieceId { get; set; }

        public string Name { get; set; }

        public string Anchor { get; set; }

        public string Text { get; set; }
    }
}
