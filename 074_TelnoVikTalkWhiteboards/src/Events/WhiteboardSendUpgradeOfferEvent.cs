/*
 * Event payload carrying just a domain id, null until set.
 */
namespace TelnoVik.Talk.Whiteboards.Events;

public class WhiteboardSendUpgradeOfferEvent
{
    public string DomainId { get; init; } = null!;
}
