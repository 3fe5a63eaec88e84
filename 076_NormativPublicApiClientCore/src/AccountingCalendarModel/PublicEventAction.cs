/*
 * Id and name of the action that PublicEvent.Action points to.
 */
namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventAction
{
    public int Id { get; set; }
    public string? Name { get; set; }
}
