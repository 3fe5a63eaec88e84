/*
 * Exception with a fixed message, used when a board's member limit is reached.
 */
using System;

namespace TelnoVik.Talk.Whiteboards.Server.Exceptions
{
    public class WhiteboardMemberLimitReachedException : Exception
    {
        public WhiteboardMemberLimitReachedException()
            : base("The max number of board members has been reached")
        {
        }
    }
}
