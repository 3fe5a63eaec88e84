/*
 * An outgoing message that serializes itself to bytes and carries the request id it answers.
 */
namespace TelnoVik.Talk.WebSockets;

public interface IWsResponseMessage
{
    byte[] Serialize();
    string RequestId { get; }
}
