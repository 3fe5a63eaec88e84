/*
 * Holds two ints, a module id and a document id; both event forms and explanations use it.
 */
namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicDocumentLink
{
    public int ModuleId { get; set; }
    public int DocumentId { get; set; }
}
