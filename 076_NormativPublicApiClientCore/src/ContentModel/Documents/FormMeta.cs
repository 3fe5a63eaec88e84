/*
 * Metadata returned by GetFormMeta: the approving document's id pair and DocumentPosition entries
 * for the form's filling orders.
 */
namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    public class FormMeta
    {
        public int FormId { get; set; }

        public DocIdPair ApprovingDocument { get; set; }

        public DocumentPosition[] OrdersOfFilling { get; set; }
    }
}
