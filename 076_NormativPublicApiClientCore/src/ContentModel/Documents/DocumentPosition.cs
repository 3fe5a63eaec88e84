/*
 * Points at an anchor inside the document identified by DocIdPair.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class DocumentPosition
    {
        public string Anchor { get; set; }

        public DocIdPair DocIdPair { get; set; }
    }
}
