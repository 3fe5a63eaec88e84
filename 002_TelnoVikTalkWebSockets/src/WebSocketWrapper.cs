/*
 * Wraps a WebSocket so that sends are serialized through a one-slot semaphore and small messages
 * go out uncompressed. It also carries a session id that callers set after construction. Receive
 * and close calls go straight to the socket, and disposal releases both the socket and the
 * semaphore.
 */
using System.Net.WebSockets;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.WebSockets.Extensions;

namespace TelnoVik.Talk.WebSockets;

public class WebSocketWrapper : IDisposable
{
    public WebSocketWrapper(WebSocket socket, int disableCompressionMessageSize = int.MaxValue)
    {
        _socket = socket;
        _disableCompressionMessageSize = disableCompressionMessageSize;

        _semaphoreSlim = new SemaphoreSlim(1, 1);
    }

    public string? SessionId { get; private set; }


    public WebSocketState State => _socket.State;
    public WebSocketCloseStatus? CloseStatus => _socket.CloseStatus;

    public async Task SendAsync(
        ArraySegment<byte> buffer, WebSocketMessageType messageType, bool endOfMessage, CancellationToken cancellationToken = default)
    {
        // The semaphore allows one send at a time, because a WebSocket allows only one outstanding
        // send. The scope is released in the finally block even when the send fails or is
        // cancelled.
        var scope = await _semaphoreSlim.CreateScopeAsync(cancellationToken: cancellationToken);
        WebSocketMessageFlags messageFlags = WebSocketMessageFlags.None;
        if (endOfMessage)
            messageFlags |= WebSocketMessageFlags.EndOfMessage;
        // Messages shorter than the threshold skip compression. With a threshold of 1024, a
        // 500-byte message is sent uncompressed, while a 2000-byte one may be compressed if
        // compression was negotiated. The default int.MaxValue disables compression for almost
        // every message.
        if (buffer.Count < _disableCompressionMessageSize)
            messageFlags |= WebSocketMessageFlags.DisableCompression;
        try
        {
            await _socket.SendAsync(buffer, messageType, messageFlags, cancellationToken);
        }
        finally
        {
            scope.SafeDispose();
        }
    }

    /// <summary>
    /// Receives do not take the semaphore, so callers must keep to one receive at a time
    /// themselves.
    /// </summary>
    public Task<WebSocketReceiveResult> ReceiveAsync(ArraySegment<byte> segment, CancellationToken token = default)
    {
        return _socket.ReceiveAsync(segment, token);
    }

    public Task CloseAsync(WebSocketCloseStatus status, string description, CancellationToken token = default)
    {
        return _socket.SafeClose(status, description, token);
    }

    public override int GetHashCode()
    {
        return _socket.GetHashCode();
    }

    public void SetSessionId(string? sessionId)
    {
        SessionId = sessionId;
    }

    private readonly WebSocket _socket;
    private readonly int _disableCompressionMessageSize;
    private readonly SemaphoreSlim _semaphoreSlim;

    /// <summary>
    /// Disposing the semaphore while a send still holds it can fault that send's release, so
    /// sending should be finished first.
    /// </summary>
    public void Dispose()
    {
        _socket?.Dispose();
        _semaphoreSlim?.Dispose();
    }
}
