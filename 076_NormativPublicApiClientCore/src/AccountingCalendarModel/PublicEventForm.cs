/*
 * Form attached to an event, with an optional PublicDocumentLink, two boolean flags and an
 * optional int array Gfvs.
 */
namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventForm
{
    public int Id { get; set; }
    public string? ShortName { get; set; }
    public PublicDocumentLink? DocumentLink { get; set; }
    public bool IsPaperOnly { get; set; }
    public bool IsZeroReporting { get; set; }
    public int[]? Gfvs { get; set; }
}
