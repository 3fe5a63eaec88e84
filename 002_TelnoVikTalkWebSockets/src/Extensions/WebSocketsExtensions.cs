/*
 * Helpers for WebSocket connections. Connect gives up after five seconds or when either of two
 * caller tokens is cancelled, and it returns null when the request token caused the stop.
 * SafeClose never throws.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

namespace TelnoVik.Talk.WebSockets.Extensions;

public static class WebSocketsExtensions
{
    /// <summary>
    /// Milliseconds, as passed to CancelAfter.
    /// </summary>
    private const int WebSocketConnectionTimeout = 5000;

    public static async Task<ClientWebSocket> Connect(
        this ClientWebSocket webSocket,
        Uri destinationUri,
        ILogger logger,
        CancellationToken requestAbortToken,
        CancellationToken forceDisconnectToken)
    {
        logger.LogInformation("Try connect to websocket");
        try
        {
            using var timeoutTokenSource = new CancellationTokenSource();
            timeoutTokenSource.CancelAfter(WebSocketConnectionTimeout);

            // Linking the three tokens lets any of them abort ConnectAsync; the catch below then
            // checks which of them fired.
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource([timeoutTokenSource.Token, requestAbortToken, forceDisconnectToken]);
            await webSocket.ConnectAsync(destinationUri, linkedCts.Token);

            logger.LogInformation("Websocket connected");
            return webSocket;
        }
        catch (TaskCanceledException e)
        {
            // A user abort is not treated as an error: the caller gets null instead of an
            // exception, so callers must check the result for null.
            if (requestAbortToken.IsCancellationRequested)
            {
                logger.LogInformation("User terminated the connection");
                return null;
            }

            // A forced disconnect logs both this message and the timeout message below before
            // rethrowing.
            if (forceDisconnectToken.IsCancellationRequested)
                logger.LogError(e, "Force disconnect initiated");

            logger.LogError(e, "Connection timeout to websocket");
            throw;
        }
        catch (WebSocketException e)
        {
            logger.LogError(e, "Could not connect to websocket");
            throw;
        }
    }

    public static async Task SafeClose(this WebSocket socket, WebSocketCloseStatus closeStatus, string closeDescription, CancellationToken token)
    {
        try
        {
            // Only Open and CloseReceived allow sending a close frame; in other states nothing is
            // sent, and any failure is swallowed.
            if (socket.State is WebSocketState.Open or WebSocketState.CloseReceived)
                await socket.CloseOutputAsync(closeStatus, closeDescription, token);
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
