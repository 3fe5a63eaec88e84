/*
 * Access checks and user-info conversion for whiteboard websocket users. AccessAllowed admits any
 * non-permanent link, and for permanent links needs either global link scope or the membership
 * rules in CheckUserAccess. ToUserInfoProperty packs a user's identity into one "userInfo"
 * property keyed by session hash.
 */
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Whiteboards.Server.Extensions
{
    public static class WsUserInfoExtensions
    {
        public static bool AccessAllowed(this Whiteboard whiteboard, WhiteboardLink whiteboardLink, WsUserInfo user)
        {
            // Non-permanent links skip every check; only permanent links reach the scope and
            // membership tests.
            if (!whiteboardLink.IsPermanent())
                return true;

            return whiteboard.LinkAccess?.Scope == ResourceLinkAccessScope.Global || CheckUserAccess(user, whiteboard);
        }

        /// <summary>
        /// Anonymous users are always refused; non-members get in only when link access scope is
        /// Domain, and members always get in.
        /// </summary>
        private static bool CheckUserAccess(WsUserInfo user, Whiteboard whiteboard)
        {
            if (user.IsAnonymous)
                return false;

            // With no LinkAccess the pattern test is false, so non-members are refused.
            if (!whiteboard.UserIds.Contains(user.UserId))
                return whiteboard.LinkAccess?.Scope is ResourceLinkAccessScope.Domain;

            return true;
        }

        internal static WhiteboardSingleProperty ToUserInfoProperty(this WsUserInfo user, string sessionHash)
        {
            var userInfoValue = new WhiteboardObjectPropertyValue();
            var isAuthenticated = !user.IsAnonymous;

            userInfoValue.Value.Add("isAuthenticated", new WhiteboardSimplePropertyValue<bool>(isAuthenticated));
            // Authenticated users get UserKey and a full name, anonymous ones AnonymousId and
            // AnonymousName; first name "A" and surname "B" give "A B".
            var userKey = isAuthenticated ? user.UserKey : user.AnonymousId;
            userInfoValue.Value.Add("userKey", new WhiteboardSimplePropertyValue<string>(userKey));
            var userName = isAuthenticated ? user.FirstName + " " + user.Surname : user.AnonymousName;
            userInfoValue.Value.Add("userName", new WhiteboardSimplePropertyValue<string>(userName));

            // Optional fields are added only when present, so post, avatarUrl and isRecorder may
            // be missing; isRecorder is never sent as false.
            if (!string.IsNullOrEmpty(user.Post))
                userInfoValue.Value.Add("post", new WhiteboardSimplePropertyValue<string>(user.Post));

            if (!string.IsNullOrEmpty(user.AvatarUrl))
                userInfoValue.Value.Add("avatarUrl", new WhiteboardSimplePropertyValue<string>(user.AvatarUrl));

            if (user.IsRecorder)
                userInfoValue.Value.Add("isRecorder", new WhiteboardSimplePropertyValue<bool>(user.IsRecorder));

            // Type "member" and Rev 0 are fixed; the object id is the session hash, not the user
            // key.
            return new WhiteboardSingleProperty
                   {
                       ObjId = sessionHash,
                       Name = "userInfo",
                       Type = "member",
                       Rev = 0,
                       Value = userInfoValue,
                   };
        }
    }
}
