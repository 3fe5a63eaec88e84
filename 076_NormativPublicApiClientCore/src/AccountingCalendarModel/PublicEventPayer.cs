/*
 * Payer of an event: an id, a short name and a NoteHtml string.
 */
namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventPayer
{
    public int Id { get; set; }
    public string? ShortName { get; set; }
    public string? NoteHtml { get; set; }
}
