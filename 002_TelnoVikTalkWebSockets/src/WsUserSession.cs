/*
 * Holds one connected session: its user, its back channel and client metadata. OnUserInfoChanged
 * fires when the user identity changes or the anonymous name is renamed. Destroy tears down the
 * back channel once and drops all subscribers.
 */
using Talk.Platform.Common.Data;

namespace TelnoVik.Talk.WebSockets;

public class WsUserSession
{
    private bool _destroyed;

    public WsUserSession(string uniqueId, WsUserInfo user, WsBackChannel backChannel, string? clientId, string clientType, int apiVersion, string? webAppVersion, DeviceType deviceType = DeviceType.Unknown)
    {
        BackChannel = backChannel;
        ClientId = clientId;
        ClientType = clientType;
        ApiVersion = apiVersion;
        UniqueId = uniqueId;
        User = user;
        WebAppVersion = webAppVersion;
        DeviceType = deviceType;
    }

    public event EventHandler<WsPreviousUserInfoEventArgs>? OnUserInfoChanged;

    public WsUserInfo User { get; private set; }
    public string UniqueId { get; }
    public WsBackChannel BackChannel { get; }
    public bool IsAnonymous => User.IsAnonymous;
    public string? ClientId { get; }
    public string ClientType { get; }
    public int ApiVersion { get; }

    public string? WebAppVersion { get; }
    public DeviceType DeviceType { get; private set; }

    internal void UpdateUserInfo(WsUserInfo user)
    {
        // Same identity means no event; profile-only changes are applied silently by swapping
        // without raising it.
        if (User.IsSame(user))
        {
            User = user;
            return;
        }
        // Replacing an anonymous user with a registered one raises the event with the old
        // anonymous UserId and IsAnonymous set to true.
        var prevUserInfo = WsPreviousUserInfoEventArgs.Create(User);
        User = user;
        OnUserInfoChanged?.Invoke(this, prevUserInfo);
    }

    internal void ChangeAnonymousName(string newName)
    {
        // The rename changes the shared WsUserInfo in place, and the event args are built after
        // it, so they carry the current UserId and IsAnonymous.
        User.SetAnonymousName(newName);
        OnUserInfoChanged?.Invoke(this, WsPreviousUserInfoEventArgs.Create(User));
    }

    internal void Destroy(System.Net.WebSockets.WebSocketError errorType)
    {
        // Repeated calls are ignored, so the back channel is destroyed only once.
        if (_destroyed)
            return;
        _destroyed = true;
        BackChannel.Destroy(errorType);
        // Clearing the event releases its subscribers, so later renames or user updates no longer
        // notify them.
        OnUserInfoChanged = null;
    }

    internal void SetDeviceType(DeviceType deviceType)
    {
        DeviceType = deviceType;
    }
}
