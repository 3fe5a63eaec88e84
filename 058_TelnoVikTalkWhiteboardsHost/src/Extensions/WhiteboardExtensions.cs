/*
 * Treats a websocket user as a whiteboard's owner only when the user is not anonymous and their
 * UserId equals the board creator's id.
 */
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Whiteboards.Host.Extensions
{
    public static class WhiteboardExtensions
    {
        public static bool IsOwner(this Whiteboard whiteboard, WsUserInfo user)
        {
            if (user.IsAnonymous)
                return false;

            return user.UserId == whiteboard.CreatedBy.Id;
        }
    }
}
