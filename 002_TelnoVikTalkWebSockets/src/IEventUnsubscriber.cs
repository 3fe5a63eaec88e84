/*
 * Something that can cancel its event subscription when asked.
 */
namespace TelnoVik.Talk.WebSockets;

public interface IEventUnsubscriber
{
    void Unsubscribe();
}
