/*
 * Sends JSON action messages over a wrapped socket and reports failures as false instead of
 * throwing. It also runs disconnect handlers once, when the owner calls Destroy. IsAlive gates
 * every send, and it turns false once the socket leaves the Open state or Destroy has run.
 * Handlers are registered through AddDisconnectHandler and removed through the returned
 * unsubscriber.
 */
using System.Net.WebSockets;
using System.Text.Json;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.WebSockets.Extensions;

namespace TelnoVik.Talk.WebSockets;

public class WsBackChannel
{
    public WsBackChannel(WebSocketWrapper socket, ILogger<WsBackChannel> logger)
    {
        _socket = socket;
        _logger = logger;
    }

    public WebSocketWrapper? Socket => _socket;

    /// <summary>
    /// A channel counts as alive only while it is not destroyed, the socket is Open, and no close
    /// status has been received.
    /// </summary>
    public bool IsAlive =>
        _socket != null &&
        !_destroyed &&
        _socket?.State == WebSocketState.Open &&
        !_socket.CloseStatus.HasValue;

    /// <summary>
    /// Each handler is wrapped so that its exception is logged and does not stop the later handlers
    /// in the multicast chain. The unsubscriber removes this exact wrapper instance.
    /// </summary>
    public IEventUnsubscriber AddDisconnectHandler(Action<WsBackChannel, WebSocketDisconnectedEventArgs> handler)
    {
        EventHandler<WebSocketDisconnectedEventArgs> handlerWrapper =
            (_, args) =>
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Ошибка вызова обработчиков разсоединения websocket");
                }
            };
        OnDisconnected += handlerWrapper;
        return new DisconnectedEventUnsubscriber(this, handlerWrapper);
    }

    public async Task<bool> Send<T>(string action, T data)
    {
        return await SendRaw(Serialize(action, data));
    }

    /// <summary>
    /// Returns false without sending when the channel is not alive. Otherwise the send gets a
    /// 10-second timeout. A timeout surfaces as OperationCanceledException, and it is logged and
    /// returned as false, the same as socket or other errors.
    /// </summary>
    public async Task<bool> SendRaw(byte[] data)
    {
        if (!IsAlive)
        {
            _logger.LogWarning("Websocket {websocketId} не активный при попытке его использовать: {websocketIsDestroyed} {websocketState} {websocketCloseStatus}",
                _socket?.GetLogId(), _destroyed, _socket?.State, _socket?.CloseStatus);
            return false;
        }
        var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        try
        {
            await _socket!.SendAsync(data, WebSocketMessageType.Text, true, cts.Token);
            return true;
        }
        catch (WebSocketException ex)
        {
            _logger.LogWarning(ex, "Ошибка {wsErrorCode} отсылки данных в websocket {websocketId}", ex.WebSocketErrorCode, _socket.GetLogId());
        }
        catch (OperationCanceledException ex)
        {
            _logger.LogWarning(ex, "Ошибка отсылки данных в websocket {websocketId}", _socket.GetLogId());
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка отсылки данных в websocket {websocketId}", _socket.GetLogId());
        }
        return false;
    }

    /// <summary>
    /// Only AccessDenied is mapped; any other reason throws before the socket is touched.
    /// </summary>
    public Task Disconnect(DisconnectReason reason, CancellationToken cancellationToken = default)
    {
        (WebSocketCloseStatus status, string message) = GetCloseInfo(reason);
        return _socket!.CloseAsync(status, message, cancellationToken);
    }

    /// <summary>
    /// Repeat calls return at once, so the handlers run at most once per channel.
    /// </summary>
    internal void Destroy(WebSocketError errorType)
    {
        if (_destroyed) return;
        _destroyed = true;

        try
        {
            // The handler list is taken and the event is cleared before invoking it. Later
            // unsubscribes or Destroy calls then find nothing, and handlers cannot be invoked a
            // second time.
            var handler = OnDisconnected;
            OnDisconnected = null;
            _logger.LogInformation("Вызов {numDisconnectHandlers} обработчиков разсоединения websocket", handler?.GetInvocationList().Length);

            handler?.Invoke(this, new WebSocketDisconnectedEventArgs(errorType));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка вызова обработчиков разсоединения websocket");
        }
    }

    /// <summary>
    /// Builds an object with members a (the action) and d (the payload) and serializes it to UTF-8
    /// JSON bytes. These bytes are the text frame that SendRaw sends.
    /// </summary>
    private static byte[] Serialize(string action, object? data)
    {
        return new
               {
                   a = action, // a
                   d = data    // data
               }.SerializeToUtf8Bytes();
    }

    private static (WebSocketCloseStatus, string) GetCloseInfo(DisconnectReason reason)
    {
        switch (reason)
        {
        case DisconnectReason.AccessDenied:
            return (WebSocketCloseStatus.PolicyViolation, "Access revoked");
        default:
            throw new ArgumentOutOfRangeException(nameof(reason), reason, null);
        }
    }

    /// <summary>
    /// Holds the owner and the wrapped delegate so that the subscription can later be removed with
    /// the same delegate instance.
    /// </summary>
    private sealed class DisconnectedEventUnsubscriber : IEventUnsubscriber
    {
        private readonly WsBackChannel _owner;
        private readonly EventHandler<WebSocketDisconnectedEventArgs> _disconnectHandler;

        public DisconnectedEventUnsubscriber(WsBackChannel owner, EventHandler<WebSocketDisconnectedEventArgs> disconnectHandler)
        {
            _owner = owner;
            _disconnectHandler = disconnectHandler;
        }

        public void Unsubscribe()
        {
            _owner.OnDisconnected -= _disconnectHandler;
        }
    }

    private readonly WebSocketWrapper? _socket;
    private readonly ILogger<WsBackChannel> _logger;
    /// <summary>
    /// Volatile because sending threads read it through IsAlive while Destroy may set it from
    /// another thread.
    /// </summary>
    private volatile bool _destroyed;

    /// <summary>
    /// Private, so subscription happens only through AddDisconnectHandler, which adds the
    /// error-catching wrapper.
    /// </summary>
    private event EventHandler<WebSocketDisconnectedEventArgs>? OnDisconnected;
}
