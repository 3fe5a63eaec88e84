/*
 * Explanation attached to an event: a short name, an anchor and an optional PublicDocumentLink.
 */
namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventExplanation
{
    public int Id { get; set; }
    public string? ShortName { get; set; }
    public string? Anchor { get; set; }
    public PublicDocumentLink? DocumentLink { get; set; }
}
