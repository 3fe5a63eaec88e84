/*
 * Reacts to a disabled user by looking up every websocket session registered for that user in
 * WsDataStorage and disconnecting each one with DisconnectReason.AccessDenied. Its log properties
 * carry only the event's DomainId.
 */
using TelnoVik.Talk.Messaging.Extensions.Services;
using TelnoVik.Talk.Platform.Users.Events;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Whiteboards.Host.Consumers;

public class UserDisabledEventWhiteboardWsConsumer(
    WsDataStorage dataStorage,
    ILogger<UserDisabledEventWhiteboardWsConsumer> logger)
    : TalkConsumer<UserDisabledEvent>(logger)
{
    private readonly WsDataStorage _dataStorage = dataStorage;

    protected override (string, object)[] GetLogProperties(UserDisabledEvent message)
    {
        return [("DomainId", message.DomainId)];
    }

    public override async Task ConsumeAsync(UserDisabledEvent message, CancellationToken cancellationToken)
    {
        var userSessions = _dataStorage.GetRegisteredUserSessions(message.UserId);

        // Each disconnect is awaited before the next starts, so an exception from one session
        // leaves the remaining sessions connected.
        foreach (var userSession in userSessions)
        {
            await userSession.BackChannel.Disconnect(DisconnectReason.AccessDenied, cancellationToken);
        }
    }

    protected override (string, object[]) GetErrorLogInfo(UserDisabledEvent message, Exception exception) =>
        ("Ошибка при отключении websocket-сессий пользователя от досок", []);
}
