/*
 * Pairs a document with its downloaded content. Content defaults to null, and neither argument is
 * checked for null.
 */
namespace Drive2.Client
{
    public class DocumentAndContent
    {
        public DocumentAndContent(ServiceModel.Document document, DownloadedContent content = null)
        {
            Content = content;
            Document = document;
        }

        public ServiceModel.Document Document { get; }
        public DownloadedContent Content { get; }
    }
}
