/*
 * Wraps one WebSocket session's back channel for a whiteboard, together with the user, session id,
 * a hash of that id, geo data and host taken from the request at construction. A disconnect
 * handler set in the constructor clears the channel and sets a flag. After that IsAlive is false,
 * and Send and SendRaw return without sending.
 */
using System.Net.WebSockets;
using System.Security.Cryptography;

using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Whiteboards.Server;

public class WhiteboardMember : IWhiteboardMember
{
    public WhiteboardMember(WsRequest request, UserInfo user)
    {
        _backChannel = request.Session.BackChannel;
        User = user;
        SessionId = request.SessionId;
        using (var hash = SHA1.Create())
        {
            SessionHash = request.SessionId.ToHashString(hash);
            // Registered before the member can be used, so the member goes dead as soon as the
            // channel reports a disconnect.
            _backChannel.AddDisconnectHandler((_, _) => Destroy());
            GeoInfo = new UserGeoInfo
                {
                    Ip = request.Context.GeoLocation.Ip,
                    City = request.Context.GeoLocation.City,
                    Country = request.Context.GeoLocation.Country,
                    Region = request.Context.GeoLocation.Region,
                };
            RequestHost = request.Context.Host;
        }
    }

    public bool IsAlive => !_disconnected && _backChannel is not null;

    public UserInfo User { get; }

    public string SessionHash { get; }

    public string SessionId { get; }

    public UserGeoInfo GeoInfo { get; }

    public string RequestHost { get; }

    public void AddDisconnectHandler(Action<WebSocketError> onDisconnected)
    {
        // After a disconnect the channel is null, so the handler is not registered and will never
        // run; only the event's error type reaches the caller.
        _backChannel?.AddDisconnectHandler((_, args) => onDisconnected(args.ErrorType));
    }

    public async Task Send<T>(string action, T data)
    {
        // A dead member drops the message without error, so a broadcast over many members needs no
        // per-member check.
        if (IsAlive)
            await _backChannel.Send(action, data);
    }

    public async Task SendRaw(byte[] message)
    {
        if (IsAlive)
            await _backChannel.SendRaw(message);
    }

    private void Destroy()
    {
        _disconnected = true;
        _backChannel = null;
    }

    /// <summary>
    /// Nullable because Destroy releases the reference on disconnect.
    /// </summary>
    private WsBackChannel? _backChannel;
    private bool _disconnected;
}
