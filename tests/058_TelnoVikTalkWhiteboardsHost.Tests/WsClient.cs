/*
 * Test client for the host's websocket endpoint. A background loop reads whole messages, parses
 * each one into JSON and queues it in _received. Callers poll that queue for the first message
 * matching a predicate, which removes it so it matches only once. Connect opens the socket and
 * sends the connect request, keeping the returned session id for later requests. Replies are
 * matched to requests by an incrementing id, and the loop ends on a close frame, recording its
 * status.
 */
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.TestHost;

namespace TelnoVik.Talk.Whiteboards.Host.Tests;

/// <summary>
/// A websocket client of "/ws": requests are {a, reqId, session, data}; replies carry requestId, pushes carry a.
/// </summary>
public sealed class WsClient : IAsyncDisposable
{
    private readonly WebSocket _socket;
    private readonly List<JsonElement> _received = [];
    private readonly Task _receiving;
    /// <summary>
    /// Incremented atomically so concurrent requests get distinct ids; the connect request gets 1.
    /// </summary>
    private int _requestId;
    /// <summary>
    /// Null during connect, so the first request goes out with a null session.
    /// </summary>
    private string? _sessionId;

    private WsClient(WebSocket socket)
    {
        _socket = socket;
        // Reading starts at construction, before any request is sent, so a reply cannot arrive
        // while no reader is running.
        _receiving = Receive();
    }

    public WebSocketCloseStatus? CloseStatus { get; private set; }

    public static async Task<WsClient> Connect(TestServer server, string domainAddress, string? signInToken)
    {
        var socket = await server.CreateWebSocketClient().ConnectAsync(new Uri(server.BaseAddress, "ws"), CancellationToken.None);
        var client = new WsClient(socket);
        var reply = await client.Request("connect", new { apiVersion = 1, domainOrigin = domainAddress, signInToken });
        client._sessionId = reply.GetProperty("data").GetProperty("sessionId").GetString();
        return client;
    }

    public async Task<JsonElement> Request(string action, object data)
    {
        var requestId = Interlocked.Increment(ref _requestId).ToString();
        var message = new JsonObject
        {
            ["a"] = action,
            ["reqId"] = requestId,
            ["session"] = _sessionId,
            ["data"] = JsonSerializer.SerializeToNode(data),
        };
        await _socket.SendAsync(Encoding.UTF8.GetBytes(message.ToJsonString()), WebSocketMessageType.Text, true, CancellationToken.None);
        // Waits for the reply carrying this request id. Pushes and other replies stay queued for
        // later Next calls.
        return await Next(m => m.TryGetProperty("requestId", out var id) && id.GetString() == requestId);
    }

    /// <summary>
    /// Pushes are matched by action name, and the optional filter sees only the push's d payload.
    /// </summary>
    public Task<JsonElement> Next(string action, Func<JsonElement, bool>? where = null) =>
        Next(m => m.TryGetProperty("a", out var a) && a.GetString() == action && (where == null || where(m.GetProperty("d"))));

    public async Task<JsonElement> Next(Func<JsonElement, bool> match)
    {
        // Polls up to 200 times with 50 ms pauses, about ten seconds, before giving up.
        for (var attempt = 0; attempt < 200; attempt++)
        {
            // The lock is needed because the receive loop adds to the same list from another task.
            lock (_received)
            {
                var index = _received.FindIndex(m => match(m));
                if (index >= 0)
                {
                    var message = _received[index];
                    _received.RemoveAt(index);
                    return message;
                }
            }

            await Task.Delay(50);
        }

        // The timeout message lists everything still queued, showing what arrived instead.
        lock (_received)
            throw new TimeoutException("No such message came; got: " + string.Join(" | ", _received.Select(m => m.GetRawText())));
    }

    public async Task WaitClosed()
    {
        // Returns when the receive loop ends or after ten seconds, whichever is first. It does not
        // throw on timeout, so callers check CloseStatus.
        await Task.WhenAny(_receiving, Task.Delay(TimeSpan.FromSeconds(10)));
    }

    private async Task Receive()
    {
        // The buffer holds 65536 bytes. Longer messages arrive in several chunks, which are joined
        // in the stream until EndOfMessage.
        var buffer = new byte[1 << 16];
        while (true)
        {
            using var stream = new MemoryStream();
            WebSocketReceiveResult result;
            do
            {
                result = await _socket.ReceiveAsync(buffer, CancellationToken.None);
                stream.Write(buffer, 0, result.Count);
            } while (!result.EndOfMessage);

            if (result.MessageType == WebSocketMessageType.Close)
            {
                CloseStatus = result.CloseStatus;
                return;
            }

            // Clone yields an element that stays usable on its own, independent of the parsed
            // document.
            lock (_received)
                _received.Add(JsonDocument.Parse(stream.ToArray()).RootElement.Clone());
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Skips sending a close when the socket is no longer open, for example after the server
        // closed it.
        if (_socket.State == WebSocketState.Open)
            await _socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
        await Task.WhenAny(_receiving, Task.Delay(TimeSpan.FromSeconds(2)));
        _socket.Dispose();
    }
}
