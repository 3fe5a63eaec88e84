/*
 * Event payload naming one domain and the whiteboard keys it carries.
 */
namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Events;

public class WhiteboardsBlockedEvent
{
    public string                        DomainId      { get; init; }
    public IEnumerable<string>           WhiteboardKeys { get; init; }
}
