/*
 * Plain exception type that carries only a message string.
 */
using System;

namespace TelnoVik.Talk.WebSockets.Exceptions
{
    public class WsHandleException : Exception
    {
        public WsHandleException(string message)
            : base(message)
        {
        }
    }
}
