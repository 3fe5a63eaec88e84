/*
 * Copies a user's UserId and IsAnonymous into event arguments at creation, so later changes to
 * that WsUserInfo do not alter them.
 */
namespace TelnoVik.Talk.WebSockets;

public class WsPreviousUserInfoEventArgs : EventArgs
{
    private WsPreviousUserInfoEventArgs(WsUserInfo userInfo)
    {
        UserId = userInfo.UserId;
        IsAnonymous = userInfo.IsAnonymous;
    }

    public bool IsAnonymous { get; }
    public string? UserId { get; }

    public static WsPreviousUserInfoEventArgs Create(WsUserInfo userInfo)
    {
        return new WsPreviousUserInfoEventArgs(userInfo);
    }
}
