/*
 * An incoming message: its action name, request id and payload, read as a requested class type.
 */
namespace TelnoVik.Talk.WebSockets;

public interface IWsRequestMessage
{
    string Action { get; }
    string RequestId { get; }

    T ReadData<T>() where T : class;
}
