/*
 * Carries the WebSocket error kind that ended a connection to disconnect handlers.
 */
using System.Net.WebSockets;

namespace TelnoVik.Talk.WebSockets;

public class WebSocketDisconnectedEventArgs : EventArgs
{
    public WebSocketDisconnectedEventArgs(WebSocketError errorType)
    {
        ErrorType = errorType;
    }

    public WebSocketError ErrorType { get; }
}
