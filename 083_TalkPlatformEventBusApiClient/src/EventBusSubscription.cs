/*
 * Keeps one WebSocket subscription alive and turns incoming event messages into OnEvent
 * notifications. Connect stores the subscription parameters, opens the socket and sends the
 * subscribe request. It then starts two background tasks: a heartbeat that pings every 30 seconds
 * and a receive loop that dispatches messages by their "a" field. When the socket drops, closes or
 * fails, the receive loop calls Reconnect, which replaces the socket and resends the stored
 * request. All outgoing messages pass through Send under one semaphore, and DisposeAsync cancels
 * the shared token, waits for both tasks and then closes the socket.
 */
using System;
using System.Buffers;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.Extensions;
using Talk.Platform.EventBus.Api.Client.Extensions;
using Talk.Platform.EventBus.Api.Models;

#nullable enable
namespace Talk.Platform.EventBus.Api.Client
{
    /// <summary>
    /// Управляет WebSocket-подпиской: подключение, маршрутизация входящих сообщений, подтверждение событий.
    /// </summary>
    public class EventBusSubscription : IEventBusSubscription
    {
        /// <summary>
        /// Applied before every reconnect attempt, including the first, so a server that keeps
        /// refusing is retried about once per second rather than in a tight loop.
        /// </summary>
        private static readonly TimeSpan ReconnectDelay = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Waited before each ping, so the first ping goes out 30 seconds after Connect.
        /// </summary>
        private static readonly TimeSpan HeartbeatInterval = TimeSpan.FromSeconds(30);

        private readonly Uri _webSocketUri;
        private readonly ILogger? _logger;
        /// <summary>
        /// Replaced on every reconnect and null while Reconnect sits between disposing the old
        /// socket and opening a new one; Send and Acknowledge treat null as nothing to send.
        /// </summary>
        private ClientWebSocket? _webSocket;
        private readonly SemaphoreSlim _sendLock = new(1, 1);
        /// <summary>
        /// Created by Connect and cancelled only by DisposeAsync; both background tasks run on its
        /// token, not on the token passed to Connect.
        /// </summary>
        private CancellationTokenSource? _receiveCts;
        private Task? _receiveTask;
        private Task? _heartbeatTask;
        /// <summary>
        /// Overwritten by each "subscribed" reply, so after a reconnect it holds the id from the
        /// latest confirmation.
        /// </summary>
        private string? _subscriptionId;

        // Параметры подписки сохраняются для переподключения
        private string? _consumerId;
        /// <summary>
        /// Read by Subscribe on the first connect and again on every reconnect; Connect must set
        /// them before Subscribe runs, which the null-forgiving access relies on.
        /// </summary>
        private EventType[]? _eventTypes;
        private SubscribeFilters? _filters;
        private bool _useStream;

        /// <inheritdoc />
        public event EventHandler<EventMessage<JsonElement>>? OnEvent;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public EventBusSubscription(Uri webSocketUri, ILogger? logger = null)
        {
            _webSocketUri = webSocketUri;
            _logger = logger;
        }

        #region Public methods

        /// <summary>
        /// Подключается к WebSocket и отправляет запрос на подписку.
        /// </summary>
        public async Task Connect(string consumerId, EventType[] eventTypes, SubscribeFilters? filters, bool useStream, CancellationToken cancellationToken)
        {
            _consumerId = consumerId;
            _eventTypes = eventTypes;
            _filters = filters;
            _useStream = useStream;

            await ConnectWebSocket(cancellationToken);
            _logger?.LogInformation("Подключение установлено к {uri}", _webSocketUri);

            // The loops start only after the subscribe request is sent, so the server's reply is
            // read by the receive loop; the caller's token covers only the connect and subscribe
            // steps.
            _receiveCts = new CancellationTokenSource();

            await Subscribe(cancellationToken);

            // Neither task is awaited: Connect returns once the request is sent, before the server
            // confirms it, and each loop handles its own exceptions.
            _heartbeatTask = RunHeartbeat(_receiveCts.Token);
            _receiveTask = ReceiveLoop(_receiveCts.Token);
        }

        /// <inheritdoc />
        public async Task Acknowledge(string subscriptionId, string eventId, CancellationToken cancellationToken = default)
        {
            // With no open socket, for example during a reconnect, the acknowledgement is dropped
            // without error.
            if (_webSocket == null || _webSocket.State != WebSocketState.Open)
                return;

            // Each acknowledgement carries a fresh request id in r, and the caller supplies the
            // subscription id, such as the SubscriptionId of the received EventMessage.
            var ackRequest = new
            {
                a = "ack",
                r = Guid.NewGuid().ToString(),
                data = new
                {
                    subscriptionId = subscriptionId,
                    eventId = eventId
                }
            };

            await Send(ackRequest, cancellationToken);
        }

        #endregion

        #region Core logic

        /// <summary>
        /// Отправляет сообщение подписки.
        /// </summary>
        private async Task Subscribe(CancellationToken cancellationToken)
        {
            // Event types are sent by their EnumMember value, falling back to the enum name, and
            // filters are serialized as given, including null.
            var subscribeRequest = new
            {
                a = "subscribe",
                r = Guid.NewGuid().ToString(),
                data = new
                {
                    consumerId = _consumerId,
                    eventTypes = _eventTypes!.Select(e => e.ToEnumMemberValue()).ToArray(),
                    filters = _filters,
                    useStream = _useStream
                }
            };

            await Send(subscribeRequest, cancellationToken);
            _logger?.LogInformation("Запрос на подписку отправлен, consumerId: {consumerId}", _consumerId);
        }

        /// <summary>
        /// Пересоздаёт WebSocket и повторяет подписку после разрыва соединения.
        /// Цикл повторяется до успешного подключения или отмены токена.
        /// </summary>
        private async Task Reconnect(CancellationToken cancellationToken)
        {
            // Keeps trying until a single attempt both connects and sends the subscribe request; a
            // failure in either step is logged and the loop retries after the delay.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Disposing at the top of each attempt also releases the unconnected socket
                    // left behind by a previous failed ConnectAsync.
                    _webSocket?.Dispose();
                    _webSocket = null;

                    await Task.Delay(ReconnectDelay, cancellationToken);
                    await ConnectWebSocket(cancellationToken);
                    _logger?.LogInformation("Переподключение установлено к {uri}", _webSocketUri);

                    await Subscribe(cancellationToken);
                    return;
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    // On cancellation it returns without a socket, and the receive loop then sees
                    // the cancelled token and exits.
                    return;
                }
                catch (Exception ex)
                {
                    _logger?.LogWarning(ex, "Попытка переподключения не удалась, повтор через {delay}", ReconnectDelay);
                }
            }
        }

        /// <summary>
        /// Создаёт и подключает новый экземпляр ClientWebSocket.
        /// </summary>
        private async Task ConnectWebSocket(CancellationToken cancellationToken)
        {
            // The field is assigned before ConnectAsync, so if connecting throws, the unconnected
            // socket stays in _webSocket until Reconnect or DisposeAsync disposes it.
            _webSocket = new ClientWebSocket();
            await _webSocket.ConnectAsync(_webSocketUri, cancellationToken);
        }

        /// <summary>
        /// Сериализует объект в JSON и отправляет через WebSocket.
        /// </summary>
        private async Task Send(object message, CancellationToken cancellationToken)
        {
            // A null socket means a reconnect is in progress; the message is dropped quietly,
            // which is how heartbeats skip the gap.
            if (_webSocket == null)
                return;

            // Serialization happens before the lock is taken, so only the socket write is held
            // under it.
            var json = message.Serialize();
            var bytes = Encoding.UTF8.GetBytes(json);

            // Each message is sent as one complete text frame; the socket allows one pending send,
            // so the heartbeat, subscribe and acknowledgements take turns.
            await _sendLock.WaitAsync(cancellationToken);
            try
            {
                await _webSocket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, endOfMessage: true, cancellationToken);
            }
            finally
            {
                _sendLock.Release();
            }
        }

        /// <summary>
        /// Цикл приёма входящих сообщений. При разрыве соединения вызывает Reconnect.
        /// </summary>
        private async Task ReceiveLoop(CancellationToken cancellationToken)
        {
            // The frames of one message are gathered until EndOfMessage before it is decoded.
            var buffer = new byte[4096];
            // Reused for every message and emptied at the start of each one, so its capacity grows
            // to the largest message seen.
            using var received = new MemoryStream();

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // A socket that is missing or no longer Open is replaced before the next read.
                    if (_webSocket == null || _webSocket.State != WebSocketState.Open)
                    {
                        _logger?.LogWarning("Соединение потеряно, переподключение");
                        await Reconnect(cancellationToken);
                        continue;
                    }

                    received.SetLength(0);
                    WebSocketReceiveResult result;
                    // Reading stops at EndOfMessage or at a Close frame; for example, a 10000-byte
                    // message arrives as reads of 4096, 4096 and 1808 bytes, all appended before
                    // decoding.
                    do
                    {
                        result = await _webSocket.ReceiveAsync(new ArraySegment<byte>(buffer), cancellationToken);
                        received.Write(buffer, 0, result.Count);
                    } while (!result.EndOfMessage && result.MessageType != WebSocketMessageType.Close);

                    // The server closing the connection is handled like a drop: the socket is
                    // replaced and the subscription request is sent again.
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        _logger?.LogWarning("Сервер отправил close frame, переподключение");
                        await Reconnect(cancellationToken);
                        continue;
                    }

                    // GetBuffer returns the whole internal array, which can be longer than the
                    // data, so decoding is bounded by Length.
                    var json = Encoding.UTF8.GetString(received.GetBuffer(), 0, (int)received.Length);
                    var message = json.Deserialize<JsonElement>();

                    // Messages without an "a" property are skipped; a JSON value that is not an
                    // object makes TryGetProperty throw, and the general catch below logs that.
                    if (!message.TryGetProperty("a", out var actionProp))
                        continue;

                    var action = actionProp.GetString();

                    // Pong replies to the heartbeat need no handling.
                    if (action == "pong")
                        continue;

                    if (action == "subscribed")
                    {
                        HandleSubscribed(message);
                        continue;
                    }

                    // Any other action, or an event without data, is ignored.
                    if (action == "event" && message.TryGetProperty("data", out var dataElement))
                    {
                        // OnEvent handlers run synchronously on this loop, so a slow handler
                        // delays the next read, and an exception from a handler is logged by the
                        // general catch while the loop continues.
                        HandleEvent(dataElement);
                    }
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                catch (WebSocketException ex)
                {
                    // Socket errors lead to a reconnect, while other exceptions, such as malformed
                    // JSON, only skip the current message.
                    _logger?.LogWarning(ex, "Ошибка WebSocket, переподключение");
                    await Reconnect(cancellationToken);
                }
                catch (Exception ex)
                {
                    _logger?.LogError(ex, "Ошибка при обработке сообщения");
                }
            }
        }

        /// <summary>
        /// Обрабатывает подтверждение создания подписки.
        /// </summary>
        private void HandleSubscribed(JsonElement message)
        {
            // Both data and subscriptionId must be present; otherwise the reply is ignored and the
            // previous id is kept.
            if (message.TryGetProperty("data", out var dataElement) &&
                dataElement.TryGetProperty("subscriptionId", out var subscriptionIdProp))
            {
                _subscriptionId = subscriptionIdProp.GetString();
                _logger?.LogInformation("Подписка подтверждена, subscriptionId: {SubscriptionId}", _subscriptionId);
            }
        }

        /// <summary>
        /// Обрабатывает входящее событие.
        /// </summary>
        private void HandleEvent(JsonElement dataElement)
        {
            // Missing string fields become "", a missing eventTime becomes the DateTime default
            // and a missing payload becomes a default JsonElement with ValueKind Undefined; an
            // eventTime that cannot be read as a date throws, and the receive loop's catch drops
            // that event.
            var eventMessage = new EventMessage<JsonElement>
            {
                SubscriptionId = dataElement.TryGetProperty("subscriptionId", out var subIdProp) ? subIdProp.GetString() ?? "" : "",
                EventId = dataElement.TryGetProperty("eventId", out var eventIdProp) ? eventIdProp.GetString() ?? "" : "",
                EventTime = dataElement.TryGetProperty("eventTime", out var eventTimeProp) ? eventTimeProp.GetDateTime() : default,
                EventType = ParseEventType(dataElement),
                DomainId = dataElement.TryGetProperty("domainId", out var domainIdProp) ? domainIdProp.GetString() ?? "" : "",
                Payload = dataElement.TryGetProperty("payload", out var payloadProp) ? payloadProp : default
            };

            OnEvent?.Invoke(this, eventMessage);
        }

        /// <summary>
        /// Периодически отправляет ping для поддержания соединения.
        /// </summary>
        private async Task RunHeartbeat(CancellationToken cancellationToken)
        {
            // Runs for the whole life of the subscription, across reconnects, because Send always
            // uses whichever socket is current.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(HeartbeatInterval, cancellationToken);

                    var ping = new
                    {
                        a = "ping",
                        r = Guid.NewGuid().ToString()
                    };

                    await Send(ping, cancellationToken);
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // A failed send, such as a socket closing during the write, is logged, and the
                    // next ping waits the full interval.
                    _logger?.LogWarning(ex, "Ошибка отправки heartbeat");
                }
            }
        }

        #endregion

        #region Auxiliary methods

        /// <summary>
        /// Парсит тип события из JSON-элемента.
        /// </summary>
        private static EventType ParseEventType(JsonElement element)
        {
            // A missing eventType and any unrecognised or null value both map to PresenceStatus;
            // only "presenceHeartbeat" yields PresenceHeartbeat.
            if (!element.TryGetProperty("eventType", out var typeProp))
                return EventType.PresenceStatus;

            var eventType = typeProp.GetString();

            return eventType switch
            {
                "presenceStatus" => EventType.PresenceStatus,
                "presenceHeartbeat" => EventType.PresenceHeartbeat,
                _ => EventType.PresenceStatus
            };
        }

        #endregion

        #region Finalization

        /// <summary>
        /// Орграничиваем время жизни объекта.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            // Cancelling first lets both loops leave their delays, reads and reconnect attempts,
            // so the awaits below can finish.
            _receiveCts?.Cancel();

            if (_heartbeatTask != null)
            {
                // Exceptions from the tasks are swallowed so that disposal goes on to clean up the
                // socket.
                try { await _heartbeatTask; }
                catch { }
            }

            if (_receiveTask != null)
            {
                try { await _receiveTask; }
                catch { }
            }

            if (_webSocket != null)
            {
                // Only an open socket gets a close handshake, and CancellationToken.None is used
                // because the subscription's own token is already cancelled.
                if (_webSocket.State == WebSocketState.Open)
                {
                    try
                    {
                        await _webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Disposing", CancellationToken.None);
                    }
                    catch { }
                }

                _webSocket.Dispose();
            }

            // Disposed last, after both tasks have finished using its token.
            _receiveCts?.Dispose();
        }

        #endregion
    }
}
