using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Whiteboards.Server.Exceptions
{
    public static class WhiteboardUpdateErrors
    {
        /// <summary>
        /// Same value as WsRequestErrorCodes.AccessForbidden, so clients see no separate code.
        /// </summary>
        public const int SessionPermissionDenied = WsRequestErrorCodes.AccessForbidden;
    }
}
