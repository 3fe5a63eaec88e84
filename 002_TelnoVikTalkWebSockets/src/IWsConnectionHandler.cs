/*
 * Receives raw message bytes per socket along with its HTTP context, and is notified of
 * disconnects with the error type.
 */
using System;
using System.Net.WebSockets;
using System.Threading.Tasks;

namespace TelnoVik.Talk.WebSockets;

public interface IWsConnectionHandler
{
    Task ReceiveAsync(WebSocketWrapper socket, WsHttpContextInfo wsContext, ArraySegment<byte> buffer);
    void OnDisconnected(WebSocketWrapper socket, WsHttpContextInfo wsContext, WebSocketError errorType);
}
