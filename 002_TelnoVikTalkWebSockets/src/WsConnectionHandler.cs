/*
 * Runs the server side of each WebSocket connection. ReceiveAsync parses every incoming frame into
 * a WsRequest. It handles connect, ping, rename, re-authentication and device-type actions itself.
 * Every other action goes to a handler type that is looked up by action name in
 * WsHandlerRegistration and resolved from the service provider. Connect authenticates the client,
 * gets a session id from WsConnectionManager and stores a WsUserSession in WsDataStorage, and
 * later requests must name that session and arrive on the same socket. OnDisconnected undoes both
 * registrations and queues an offline presence event, and ResponseAsync writes every reply without
 * passing send failures back.
 */
using System.Net.WebSockets;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.AuditLog.Context;
using Talk.Platform.Common.Actors;
using Talk.Platform.Common.Data;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Common.Extensions;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.EventBus.Client;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.WebSockets.Authorization;
using TelnoVik.Talk.WebSockets.Data;

namespace TelnoVik.Talk.WebSockets;

public class WsConnectionHandler : IWsConnectionHandler
{
    /// <summary>
    /// Only stores its dependencies; the connection manager and data storage are shared with the
    /// rest of the service, so sessions registered here are visible to other components.
    /// </summary>
    public WsConnectionHandler(
        WsHandlerRegistration registeredHandler,
        ILogger<WsBackChannel> channelLogger,
        ILogger<WsConnectionHandler> logger,
        IServiceProvider serviceProvider,
        WsConnectionManager wsConnectionManager,
        IAnonymousTokenHandler tokenHandler,
        IQueuedPresenceEventSender queuedPresenceEventSender,
        WsDataStorage dataStorage,
        TelemetryInstrumentation telemetryInstrumentation
    )
    {
        _registeredHandler = registeredHandler;
        _channelLogger = channelLogger;
        _logger = logger;
        _serviceProvider = serviceProvider;
        _tokenHandler = tokenHandler;
        _queuedPresenceEventSender = queuedPresenceEventSender;
        _dataStorage = dataStorage;
        _telemetryInstrumentation = telemetryInstrumentation;
        WsConnectionManager = wsConnectionManager;
    }

    /// <summary>
    /// Connect adds this connection's socket here under its session id, and OnDisconnected removes
    /// it.
    /// </summary>
    private WsConnectionManager WsConnectionManager { get; }

    /// <summary>
    /// Runs when the socket closes. The session is finalized only if it still belongs to this
    /// socket. A resumed connection reuses the same session id and replaces the stored session, so
    /// without the identity check the old socket's disconnect would destroy the new session.
    /// </summary>
    public virtual void OnDisconnected(WebSocketWrapper socket, WsHttpContextInfo wsContext, WebSocketError errorType)
    {
        _logger.LogInformation("Websocket разсоединён");
        var wsSessionId = socket.SessionId;
        // A socket that never got through Connect has no session id, so there is nothing to clean
        // up.
        if (string.IsNullOrEmpty(wsSessionId))
            return;

        if (_dataStorage.TryGetSession(wsSessionId, out var session))
        {
            if (!ReferenceEquals(session.BackChannel.Socket, socket))
            {
                _logger.LogInformation("Финализация WebSocket-сессии отменена: сокет изменился");
                return;
            }

            // Compare-and-remove under the storage lock, so a session swapped in between the
            // lookup above and this call is left in place.
            if (!_dataStorage.TryRemoveSession(wsSessionId, session))
            {
                _logger.LogInformation("Финализация WebSocket-сессии отменена: сессия изменена");
                return;
            }

            // The audit scope attributes the socket removal, the session destroy and the offline
            // event to this session's actor, client IP and device.
            using (AuditContextScope.Create(BuildAuditData(wsContext, session)))
            {
                WsConnectionManager.RemoveSocket(wsSessionId);
                session.Destroy(errorType);
                // Presence is tracked only for registered users. The WebSocket session id serves
                // as the device id, matching the online event queued by Connect and Authenticate.
                if (session.User.IsRegisteredUser)
                    SendPresenceOffline(session.User.DomainId, session.User.UserId, socket.SessionId);
            }
        }
        else
        {
            _logger.LogWarning("Не найден сессия {wsSessionId} для websocket", wsSessionId);
        }
    }

    private void SendPresenceOffline(string domainId, string userId, string deviceId)
    {
        _queuedPresenceEventSender.EnqueueOffline(domainId, userId, deviceId);
    }

    /// <summary>
    /// Sends one serialized response as a single text frame. Nothing is thrown back to the caller:
    /// a closed or closing socket is skipped, and send errors or the 10-second timeout are only
    /// logged, so request handling goes on after a failed reply.
    /// </summary>
    public async Task ResponseAsync(WebSocketWrapper socket, WsResponse response)
    {
        if (socket.State != WebSocketState.Open || socket.CloseStatus.HasValue)
        {
            _logger.LogInformation("Websocket не открыт при попытке отослать сообщение");
            return;
        }

        var ctSource = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        try
        {
            await socket.SendAsync(response.Serialize(), WebSocketMessageType.Text, true, ctSource.Token);
        }
        catch (WebSocketException e)
        {
            _logger.LogWarning(e, "Ошибка {wsErrorCode} отсылки данных в websocket", e.WebSocketErrorCode);
        }
        catch (OperationCanceledException e)
        {
            _logger.LogWarning(e, "Ошибка отсылки данных в websocket");
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка отсылки данных в websocket");
        }
    }

    /// <summary>
    /// Handles one complete incoming message inside its own root telemetry activity. Connect and
    /// Ping need no session. Every other action needs a session id whose stored session is bound to
    /// this very socket, so one connection cannot act on another connection's session.
    /// </summary>
    public async Task ReceiveAsync(WebSocketWrapper socket, WsHttpContextInfo wsContext, ArraySegment<byte> segment)
    {
        using (_telemetryInstrumentation.StartRootActivity(nameof(ReceiveAsync)))
        {
            JsonDocument json;
            try
            {
                // Malformed JSON is logged and dropped without any reply.
                json = JsonDocument.Parse(segment);
            }
            catch (JsonException e)
            {
                _logger.LogWarning(e, "Ошибка десериализации websocket сообщения");
                return;
            }

            using (json)
            {
                // Only a JSON object can be a request; arrays or scalars such as 42 are dropped
                // without a reply.
                if (json.RootElement.ValueKind != JsonValueKind.Object)
                {
                    _logger.LogWarning("Некорректное websocket сообщение");
                    return;
                }

                WsRequest request;
                try
                {
                    // A KeyNotFoundException while building the request is treated as a malformed
                    // message and dropped without a reply.
                    request = new WsRequest(wsContext, json.RootElement);
                }
                catch (KeyNotFoundException e)
                {
                    _logger.LogWarning(e, "Некорректное websocket сообщение");
                    return;
                }

                // These values are attached to every log entry written while this request is
                // processed.
                var requestContextValues = new List<(string, object?)>
                {
                    ("wsRequestAction", request.Action),
                    ("wsRequestId", request.RequestId),
                    ("wsRequestResumeSessionId", request.ResumeSessionId),
                    ("wsRequestSessionId", request.SessionId),
                };

                using (LogContextScope.Create(requestContextValues))
                {
                    // Connect picks its authenticator from the request data and creates the
                    // session itself, so it is handled before the session check below.
                    if (request.Action == WsActions.Connect)
                    {
                        var authenticator = GetAuthenticator(request);
                        var response = await Connect(request, socket, authenticator);
                        await ResponseAsync(socket, response);
                        return;
                    }

                    // Ping is answered with pong = true even on a socket that has no session.
                    if (request.Action == WsActions.Ping)
                    {
                        var response = await Pong(request);
                        await ResponseAsync(socket, response);
                        return;
                    }

                    if (string.IsNullOrEmpty(request.SessionId))
                    {
                        _logger.LogWarning("В запросе websocket не указан session id");
                        var errorResponse = request.CreateErrorResponse("Provide session id", WsRequestErrorCodes.SessionNotFound);
                        await ResponseAsync(socket, errorResponse);
                        return;
                    }

                    // Both conditions must hold: the id must be stored, and its back channel must
                    // be this socket. Otherwise the reply is SessionNotFound.
                    if (!_dataStorage.TryGetSession(request.SessionId, out var wsSession)
                        || !ReferenceEquals(wsSession.BackChannel.Socket, socket))
                    {
                        _logger.LogWarning("Не найдена websocket сессия запроса");
                        var errorResponse = request.CreateErrorResponse("No session found", WsRequestErrorCodes.SessionNotFound);
                        await ResponseAsync(socket, errorResponse);
                        return;
                    }

                    // From here on, the audit context carries this session's actor for everything
                    // the action does.
                    var auditData = BuildAuditData(wsContext, wsSession);
                    using (AuditContextScope.Create(auditData))
                    {
                        if (request.Action == WsActions.Room.ChangeName)
                        {
                            await ChangeAnonymousName(request, wsSession);
                            var response = request.CreateResponse(new { success = true });
                            await ResponseAsync(socket, response);
                            return;
                        }

                        // Re-authentication on an existing session, for example an anonymous
                        // visitor signing in. The session keeps its id while its user info is
                        // replaced.
                        if (request.Action == WsActions.Authenticate)
                        {
                            var authenticator = GetAuthenticator(request);
                            var response = await Authenticate(request, socket, authenticator);
                            await ResponseAsync(socket, response);
                            return;
                        }

                        if (request.Action == WsActions.Client.SetDeviceType)
                        {
                            var setDeviceTypeData = request.ReadData<WsSetDeviceTypeRequest>();
                            // GetDeviceType maps an unrecognized string to -1 instead of throwing,
                            // so this request still replies with success.
                            wsSession.SetDeviceType(GetDeviceType(setDeviceTypeData.DeviceType));
                            LogTopLevelContextScope.Context.Set("deviceType", setDeviceTypeData.DeviceType);
                            var response = request.CreateResponse(new { success = true });
                            await ResponseAsync(socket, response);
                            return;
                        }

                        // Attaches the validated session to the request before it is handed to a
                        // registered handler.
                        request.SetUserSession(wsSession);

                        IWsRequestHandler? handler;
                        try
                        {
                            // Resolution can throw when the registered type cannot be built by the
                            // service provider. That case and a null result below both reply with
                            // HandlerNotFound.
                            handler = WsRequestHandler(request);
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, "Cannot create handler for action {wsRequestAction}", request.Action);
                            var errorResponse = request.CreateErrorResponse(e.Message, WsRequestErrorCodes.HandlerNotFound);
                            await ResponseAsync(socket, errorResponse);
                            return;
                        }

                        if (handler == null)
                        {
                            _logger.LogError("No specified handler found for {wsRequestAction}", request.Action);
                            var errorMessage = "No specified handler found for " + request.Action;
                            var errorResponse = request.CreateErrorResponse(errorMessage, WsRequestErrorCodes.HandlerNotFound);
                            await ResponseAsync(socket, errorResponse);
                            return;
                        }

                        // Errors map to reply codes. JsonException becomes JsonParseError and
                        // carries its message to the client. TalkExceptionBase is logged at its
                        // own severity, and anything else is logged as an error; both reply with
                        // the generic Unknown text.
                        try
                        {
                            var response = await handler.Handle(request);
                            await ResponseAsync(socket, response);
                        }
                        catch (JsonException e)
                        {
                            _logger.LogError(e, "Ошибка обработки websocket запроса");
                            var errorResponse = request.CreateErrorResponse("Bad request: " + e.Message, WsRequestErrorCodes.JsonParseError);
                            await ResponseAsync(socket, errorResponse);
                        }
                        catch (TalkExceptionBase e)
                        {
                            LogRecordBuilder.Create(e.LogSeverity, e, "Ошибка обработки websocket запроса").AddLogRecordInfoFrom(e).LogTo(_logger);
                            var errorResponse = request.CreateErrorResponse("Error during request processing", WsRequestErrorCodes.Unknown);
                            await ResponseAsync(socket, errorResponse);
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, "Ошибка обработки websocket запроса");
                            var errorResponse = request.CreateErrorResponse("Error during request processing", WsRequestErrorCodes.Unknown);
                            await ResponseAsync(socket, errorResponse);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Non-anonymous users are recorded with their key, id and email, and anonymous visitors only
    /// with their anonymous id. The audit record gets a hash of the session id rather than the raw
    /// id.
    /// </summary>
    private static AuditData BuildAuditData(WsHttpContextInfo wsContext, WsUserSession wsUserSession)
    {
        var userInfo = wsUserSession.User;
        string? actorId = null;
        string? actorSid = null;
        string? actorType = null;
        string? email = null;
        if (userInfo != null)
        {
            if (!userInfo.IsAnonymous)
            {
                actorId = userInfo.UserKey;
                actorSid = userInfo.UserId;
                actorType = nameof(ActorType.User);
                email = userInfo.Email;
            }
            else
            {
                actorId = userInfo.AnonymousId;
                actorType = nameof(ActorType.Anonymous);
            }
        }

        return new AuditData
        {
            DomainId = userInfo.DomainId,
            ActorId = actorId,
            ActorSid = actorSid,
            ActorType = actorType,
            Email = email,
            SessionIdHash = wsUserSession.UniqueId.ToHashString(),
            ClientIp = wsContext.IpAddress,
            DeviceId = wsContext.DeviceId,
        };
    }

    /// <summary>
    /// Chooses the keyed IWsAuthenticator from the request payload: a non-empty ApiKey selects the
    /// API-key authenticator, and otherwise JWT is used. GetRequiredKeyedService throws if the
    /// chosen key has no registration.
    /// </summary>
    private IWsAuthenticator GetAuthenticator(WsRequest request)
    {
        var auth = request.ReadData<WsAuthenticateRequestData>();
        var type = string.IsNullOrEmpty(auth.ApiKey) ? AuthenticatorType.Jwt : AuthenticatorType.ApiKey;
        return _serviceProvider.GetRequiredKeyedService<IWsAuthenticator>(type);
    }

    /// <summary>
    /// Returns null when no type is registered for the action, or when the resolved service does
    /// not implement IWsRequestHandler.
    /// </summary>
    private IWsRequestHandler? WsRequestHandler(WsRequest request)
    {
        if (!_registeredHandler.Types.TryGetValue(request.Action, out var handlerType))
            return null;
        var handler = _serviceProvider.GetRequiredService(handlerType);
        return handler as IWsRequestHandler;
    }

    /// <summary>
    /// Authenticates first, so a failed login replies AuthFailed with the exception message before
    /// any session id is assigned.
    /// </summary>
    internal async Task<WsResponse> Connect(WsRequest request, WebSocketWrapper socket, IWsAuthenticator authenticator)
    {
        WsUserInfo userInfo;
        try
        {
            userInfo = await authenticator.Authenticate(request);
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "Ошибка websocket аутентификации");
            return request.CreateErrorResponse("Authentication fails: " + e.Message, WsRequestErrorCodes.AuthFailed);
        }

        // With a ResumeSessionId the client keeps its previous session id; otherwise a new GUID is
        // generated. Either way the id is stamped on the socket.
        var wsSessionId = WsConnectionManager.AddSocket(socket, request.ResumeSessionId);

        var connectRequestData = request.ReadData<WsConnectRequest>();
        // Only version 1 is accepted. A missing ApiVersion passes this pattern, because null
        // matches neither comparison, and defaults to 1 below. A value of 0 or 2 is rejected.
        if (connectRequestData.ApiVersion is < 1 or > 1)
        {
            _logger.LogWarning("Неподдерживаемая версия API");
            return request.CreateErrorResponse("Unsupported API version", WsRequestErrorCodes.Unknown);
        }
        // ClientId falls back to the session id when the client leaves it out.
        var wsSession = new WsUserSession(wsSessionId,
                                          userInfo,
                                          new WsBackChannel(socket, _channelLogger),
                                          connectRequestData.ClientId ?? wsSessionId,
                                          connectRequestData.ClientType,
                                          connectRequestData.ApiVersion ?? 1,
                                          connectRequestData.WebAppVersion);

        // On resume, the previous session under the same id is removed and destroyed here. Its old
        // socket's later OnDisconnected then finds a different socket on the stored session and
        // leaves the new session alone.
        if (_dataStorage.TryRemoveSession(wsSessionId, out var oldSession))
        {
            using (AuditContextScope.Create(BuildAuditData(request.Context, oldSession)))
                oldSession.Destroy(WebSocketError.ConnectionClosedPrematurely);
        }
        // Fails when another session was stored under the same id after the removal above.
        if (!_dataStorage.TryAddSession(wsSession))
        {
            _logger.LogWarning("Websocket сессия {wsSessionId} уже зарегистрирована", wsSessionId);
            return request.CreateErrorResponse("Session already registered", WsRequestErrorCodes.Unknown);
        }

        // Later log entries on this connection carry the session and actor fields set here.
        SetTopLevelLogContextProperties(wsSession);

        _logger.LogInformation("Websocket аутентифицирован");

        // Online presence is queued only for registered users, keyed by the WebSocket session id
        // as device id.
        if (userInfo.IsRegisteredUser)
            SendPresenceOnline(userInfo.DomainId, userInfo.UserId, socket.SessionId);

        var response = new WsAuthenticateResponseData
        {
            SessionId = wsSessionId,
            AnonymousId = userInfo.AnonymousId,
        };

        return request.CreateResponse(response);
    }

    private void SendPresenceOnline(string domainId, string userId, string deviceId)
    {
        _queuedPresenceEventSender.EnqueueOnline(domainId, userId, deviceId);
    }

    /// <summary>
    /// Replaces the user of the session already stored under this socket's id, and WsDataStorage
    /// re-indexes it under the new user. An online event is queued for a registered new user; no
    /// offline event is sent for the previous user.
    /// </summary>
    private async Task<WsResponse> Authenticate(WsRequest request, WebSocketWrapper socket, IWsAuthenticator authenticator)
    {
        WsUserInfo userInfo;
        try
        {
            userInfo = await authenticator.Authenticate(request);
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "Ошибка websocket аутентификации");
            return request.CreateErrorResponse("Authentication fails: " + e.Message, WsRequestErrorCodes.AuthFailed);
        }

        var wsSessionId = socket.SessionId;
        if (!_dataStorage.TryUpdateSessionUserInfo(wsSessionId, userInfo, out var wsSession))
        {
            _logger.LogWarning("Websocket сессия {wsSessionId} не зарегистрирована", wsSessionId);
            return request.CreateErrorResponse("Session not exists", WsRequestErrorCodes.Unknown);
        }

        SetTopLevelLogContextProperties(wsSession);

        _logger.LogInformation("Websocket переаутентифицирован");

        if (userInfo.IsRegisteredUser)
            SendPresenceOnline(userInfo.DomainId, userInfo.UserId, socket.SessionId);

        return request.CreateResponse(
            new WsAuthenticateResponseData
            {
                SessionId = wsSessionId,
                AnonymousId = userInfo.AnonymousId,
            }
        );
    }

    /// <summary>
    /// Anonymous sessions log their anonymous id as actorId, along with their name. Other sessions
    /// log their user id as actorId, plus the user key and login.
    /// </summary>
    private static void SetTopLevelLogContextProperties(WsUserSession session)
    {
        var properties = new List<(string, object?)>
            {
                ("wsSessionId", session.UniqueId),
                ("wsClientId", session.ClientId),
                ("wsClientType", session.ClientType),
                ("domainId", session.User.DomainId),
            };

        if (session.User.IsAnonymous)
        {
            properties.Add(("actorType", "anonymous"));
            properties.Add(("actorId", session.User.AnonymousId));
            properties.Add(("anonymousId", session.User.AnonymousId));
            properties.Add(("anonymousName", session.User.AnonymousName));
        }
        else
        {
            properties.Add(("actorType", "user"));
            properties.Add(("actorId", session.User.UserId));
            properties.Add(("userId", session.User.UserId));
            properties.Add(("userKey", session.User.UserKey));
            properties.Add(("userLogin", session.User.Login));
        }

        LogTopLevelContextScope.Context.Set(properties);
    }

    /// <summary>
    /// Completes at once; ping needs no I/O.
    /// </summary>
    private static Task<WsResponse> Pong(WsRequest request)
    {
        return Task.FromResult(request.CreateResponse(new { pong = true }));
    }

    /// <summary>
    /// Parses the enum name ignoring case. Any other string is logged and returned as
    /// (DeviceType)(-1).
    /// </summary>
    private DeviceType GetDeviceType(string deviceTypeStr)
    {
        if (Enum.TryParse(deviceTypeStr, true, out DeviceType deviceType))
            return deviceType;
        _logger.LogWarning("Не удалось распознать полученный тип устройства - {deviceTypeStr}", deviceTypeStr);
        return (DeviceType)(-1);
    }

    /// <summary>
    /// The session and the log context always take the new name. The anonymous token is updated
    /// only for anonymous sessions, using their sign-in token.
    /// </summary>
    private async Task ChangeAnonymousName(WsRequest request, WsUserSession wsUserSession)
    {
        var requestData = request.ReadData<WsChangeAnonymousNameRequest>();
        wsUserSession.ChangeAnonymousName(requestData.NewName);
        LogTopLevelContextScope.Context.Set("anonymousName", requestData.NewName);
        if (!wsUserSession.IsAnonymous)
            return;
        var userInfo = wsUserSession.User;
        await _tokenHandler.ChangeAnonymousName(userInfo.DomainId, userInfo.SignInToken, requestData.NewName);
    }

    private readonly ILogger<WsBackChannel> _channelLogger;
    /// <summary>
    /// Maps action names to handler types; read by WsRequestHandler.
    /// </summary>
    private readonly WsHandlerRegistration _registeredHandler;
    private readonly ILogger<WsConnectionHandler> _logger;
    private readonly IServiceProvider _serviceProvider;
    private readonly IQueuedPresenceEventSender _queuedPresenceEventSender;
    private readonly WsDataStorage _dataStorage;
    private readonly IAnonymousTokenHandler _tokenHandler;
    private readonly TelemetryInstrumentation _telemetryInstrumentation;
}
