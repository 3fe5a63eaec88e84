/*
 * Moves WebSocket messages between sockets. ReadBody assembles one complete message in a buffer
 * that grows as needed. SafeReadBody turns a read failure into a null result or a synthetic close.
 * PumpWebSocket repeats read-then-send from one wrapper to another until either side stops.
 * CreateSocket builds an outgoing client socket and copies request headers, leaving out the
 * handshake ones. The caller's buffer is reused across reads, so each returned Content must be
 * consumed before the next read into that buffer.
 */
using System.Net.WebSockets;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.WebSockets.Exceptions;

namespace TelnoVik.Talk.WebSockets.Helpers;

public static class WebSocketsHelper
{
    public static ClientWebSocket CreateSocket(IEnumerable<string> subProtocols, IHeaderDictionary? headers)
    {
        var clientSocket = new ClientWebSocket();
        foreach (var subProtocol in subProtocols)
            clientSocket.Options.AddSubProtocol(subProtocol);
        if (headers != null)
        {
            // Filter our headers so the proxy doesn't fail to use the WS connection.
            foreach (var key in headers.Keys)
            {
                if (NotForwardedWebSocketHeaders.Contains(key, StringComparer.OrdinalIgnoreCase))
                    continue;
                clientSocket.Options.SetRequestHeader(key, headers[key]);
            }
        }

        // The client socket sends keep-alive frames at this 5-second interval.
        clientSocket.Options.KeepAliveInterval = KeepAliveInterval;

        return clientSocket;
    }

    public static async Task PumpWebSocket(WebSocketWrapper source, WebSocketWrapper destination, int maxMessageSizeInBytes, ILogger logger, CancellationToken token)
    {
        const int WebSocketBufferSize = 4096;
        var buffer = new byte[WebSocketBufferSize];
        while (true)
        {
            // The token is checked only between messages; a read that is already waiting is not
            // interrupted by it.
            if (token.IsCancellationRequested) break;
            var (receivedData, _) = await source.SafeReadBody(buffer, maxMessageSizeInBytes, logger);
            // A failed read returns null and an oversized message returns a synthetic Close, so in
            // both cases the pump ends without forwarding anything.
            if (receivedData == null || receivedData.Result.MessageType == WebSocketMessageType.Close) break;
            // CloseReceived still allows sending, so messages keep flowing to a destination that
            // is half-closed.
            if (destination.State != WebSocketState.Open && destination.State != WebSocketState.CloseReceived) break;

            try
            {
                // ReadBody returns only whole messages, so EndOfMessage is true here and each
                // message goes out in one send.
                await destination.SendAsync(receivedData.Content, receivedData.Result.MessageType, receivedData.Result.EndOfMessage, CancellationToken.None);
            }
            catch (Exception e)
            {
                logger.LogInformation(e, "Error while sending WS message");
                break;
            }
        }
    }

    public static async Task<(WsBodyContent?, WebSocketError)> SafeReadBody(this WebSocketWrapper socket, byte[] buffer, int maxMessageSizeInBytes, ILogger logger)
    {
        var wsError = WebSocketError.Success;
        WsBodyContent? content = null;
        try
        {
            content = await socket.ReadBody(buffer, maxMessageSizeInBytes);
        }
        catch (OperationCanceledException ex)
        {
            logger.LogWarning(ex, "Ошибка чтения данных из websoсket соединения");
        }
        catch (WebSocketException e)
        {
            // ConnectionClosedPrematurely is logged only at information level and any other code
            // as a warning; in both cases the code is returned with null content.
            wsError = e.WebSocketErrorCode;
            if (wsError != WebSocketError.ConnectionClosedPrematurely)
            {
                logger.LogWarning(e, "Ошибка {wsErrorCode} чтения данных из websoсket соединения", wsError);
            }
            else
            {
                logger.LogInformation(e, "Ошибка {wsErrorCode} чтения данных из websoсket соединения", wsError);
            }
        }
        catch (WebSocketMessageMaxSizeExceededException ex)
        {
            logger.LogError(ex, "Ошибка чтения данных из websoсket соединения");
            // The synthetic Close carries MessageTooBig, so a caller that closes with the received
            // status closes with that code; Faulted is reported as the error.
            return (BuildMessageTooBigContent(), WebSocketError.Faulted);
        }
        catch (Exception e)
        {
            logger.LogError(e, "Ошибка чтения данных из websoсket соединения");
        }

        return (content, wsError);
    }

    /// <summary>
    /// Doubles the buffer whenever it is full. With a 4096-byte buffer and a 10000-byte message
    /// whose reads fill all free space, it reads 4096, grows to 8192, reads up to 8192, grows to
    /// 16384 and stops at 10000. Growth replaces only the local reference, so the caller's buffer
    /// stays 4096 bytes for the next call.
    /// </summary>
    public static async Task<WsBodyContent> ReadBody(this WebSocketWrapper socket, byte[] buffer, int maxMessageSizeInBytes)
    {
        var bytesRead = 0;
        WebSocketReceiveResult result;
        do
        {
            if (bytesRead == buffer.Length)
            {
                // We've filled the current buffer, resize it and continue
                var newBuffer = new byte[buffer.Length * 2];
                Buffer.BlockCopy(buffer, 0, newBuffer, 0, buffer.Length);
                buffer = newBuffer;
            }

            var segment = new ArraySegment<byte>(buffer, bytesRead, buffer.Length - bytesRead);
            result = await socket.ReceiveAsync(segment, CancellationToken.None);
            bytesRead += result.Count;
            // The limit is checked after each receive, so a message of exactly
            // maxMessageSizeInBytes bytes passes and one extra byte throws.
            if (bytesRead > maxMessageSizeInBytes)
            {
                throw new WebSocketMessageMaxSizeExceededException(maxMessageSizeInBytes);
            }
        } while (!result.EndOfMessage);

        return new WsBodyContent
        {
            Content = new ArraySegment<byte>(buffer, 0, bytesRead),
            Result = result
        };
    }

    private static readonly string[] NotForwardedWebSocketHeaders = ["Connection", "Host", "Upgrade", "Sec-WebSocket-Accept", "Sec-WebSocket-Key", "Sec-WebSocket-Extensions", "Sec-WebSocket-Protocol", "Sec-WebSocket-Version"];
    private static readonly TimeSpan KeepAliveInterval = TimeSpan.FromSeconds(5);

    // 1009 - https://datatracker.ietf.org/doc/html/rfc6455#section-7.4.1
    private static WsBodyContent BuildMessageTooBigContent() =>
        new WsBodyContent
        {
            Content = default,
            Result = new WebSocketReceiveResult(0, WebSocketMessageType.Close, true, WebSocketCloseStatus.MessageTooBig, null)
        };
}
