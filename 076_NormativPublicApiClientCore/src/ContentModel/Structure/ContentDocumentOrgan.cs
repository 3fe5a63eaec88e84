/*
 * Id and title of one organ listed in ContentStructure.Organs.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Structure
{
    public class ContentDocumentOrgan
    {
        public int Id { get; set; }

        public string Title { get; set; }
    }
}
