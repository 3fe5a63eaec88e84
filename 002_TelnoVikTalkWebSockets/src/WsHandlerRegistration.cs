/*
 * Maps each request action name to the handler type resolved for it.
 */
namespace TelnoVik.Talk.WebSockets;

public class WsHandlerRegistration
{
    public IDictionary<string, Type> Types { get; set; } = new Dictionary<string, Type>();
}
