/*
 * Event type with an id, full and short names, an int group and a priority separate from
 * PublicEvent.Priority.
 */
namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventType
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public string? ShortName { get; set; }
    public int Group { get; set; }
    public int Priority { get; set; }
}
