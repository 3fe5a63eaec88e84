/*
 * Exception that carries an integer error code with its message; the one-argument constructor
 * falls back to WsRequestErrorCodes.Unknown.
 */
using System;

using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Whiteboards.Server.Exceptions
{
    public class WhiteboardUpdateSessionException : Exception
    {
        /// <summary>
        /// Assigned only in the constructor and read-only afterwards.
        /// </summary>
        public int ErrorCode { get; }

        public WhiteboardUpdateSessionException(string message)
            : this(message, WsRequestErrorCodes.Unknown)
        {
        }

        public WhiteboardUpdateSessionException(string message, int errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
