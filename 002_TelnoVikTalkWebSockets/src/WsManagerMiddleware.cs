/*
 * Serves a WebSocket endpoint. Invoke refuses non-WebSocket requests, accepts the socket with the
 * configured compression and tags the log scope with a connection id; Receive then runs the read
 * loop. Receive resolves a scoped IWsConnectionHandler in a new DI scope for each connection and
 * hands it each complete message. When the loop ends it calls OnDisconnected once and closes the
 * socket with the status the client sent.
 */
using System.Net.WebSockets;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.WebSockets.Configuration;
using TelnoVik.Talk.WebSockets.Extensions;
using TelnoVik.Talk.WebSockets.Helpers;

namespace TelnoVik.Talk.WebSockets;

public class WsManagerMiddleware(RequestDelegate next, IServiceProvider serviceProvider, WebSocketsConfiguration configuration, ILogger<WsManagerMiddleware> logger)
{
    private const int IncomingBufferSize = 4096;

    public async Task Invoke(HttpContext context)
    {
        LogTopLevelContextScope.Context.Set("entryType", "websocket");
        if (!context.WebSockets.IsWebSocketRequest)
        {
            logger.LogWarning("Не websoсket запрос на websocket endpoint");
            return;
        }

        WebSocketWrapper webSocket;
        try
        {
            webSocket = new WebSocketWrapper(
                await context.WebSockets.AcceptWebSocketAsync(new WebSocketAcceptContext {DangerousEnableCompression = configuration.EnableCompression}),
                configuration.DisableCompressionMessageSize);
        }
        catch (WebSocketException ex)
        {
            logger.LogWarning(ex, "Ошибка приёма соединения websoсket соединения");
            return;
        }

        LogTopLevelContextScope.Context.Set("websocketId", webSocket.GetLogId());
        logger.LogInformation("Websocket подсоединён");
        try
        {
            await Receive(webSocket, context);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Ошибка обработки websoсket соединения");
            // The failure is logged inside the connection's log scope and rethrown, so the host
            // still sees it.
            throw;
        }
    }

    private async Task Receive(WebSocketWrapper socket, HttpContext context)
    {
        // The scope lasts as long as the connection, so the scoped handler and its dependencies
        // serve every message on this socket and are disposed after close.
        using var scope = serviceProvider.CreateScope();
        var wsHandler = scope.ServiceProvider.GetRequiredService<IWsConnectionHandler>();
        var wsContext = WsHttpContextInfo.CreateFromHttpContext(context);
        var buffer = new byte[IncomingBufferSize];
        var (receivedData, wsClosedStatus) = await socket.SafeReadBody(buffer, configuration.MaxMessageSizeInBytes, logger);
        // The loop stops on a failed read (null), on a close frame, or on the synthetic
        // MessageTooBig result, whose CloseStatus is set.
        while (receivedData != null && receivedData.Result.CloseStatus == null && receivedData.Result.MessageType != WebSocketMessageType.Close)
        {
            try
            {
                await wsHandler.ReceiveAsync(socket, wsContext, receivedData.Content);
            }
            catch (Exception ex)
            {
                // A handler failure is logged and reading continues, so one bad message does not
                // drop the connection.
                logger.LogError(ex, "Ошибка обработки websoсket собщения");
            }

            (receivedData, wsClosedStatus) = await socket.SafeReadBody(buffer, configuration.MaxMessageSizeInBytes, logger);
        }

        try
        {
            wsHandler.OnDisconnected(socket, wsContext, wsClosedStatus);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "Ошибка обработки закрытия websoсket соединения");
        }

        // Echoes the client's close status and description. A client NormalClosure is answered
        // with NormalClosure, an oversized message closes with MessageTooBig, and a failed read
        // closes with Empty and an empty description.
        await socket.CloseAsync(
            receivedData?.Result.CloseStatus ?? WebSocketCloseStatus.Empty,
            receivedData != null ? receivedData.Result.CloseStatusDescription : string.Empty,
            CancellationToken.None);
        socket.Dispose();
    }
}
