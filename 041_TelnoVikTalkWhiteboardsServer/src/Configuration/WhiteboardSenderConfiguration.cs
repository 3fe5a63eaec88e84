/*
 * Sets update sending to groups of 500 and an interval of 100 ms by default.
 */
using System;

namespace TelnoVik.Talk.Whiteboards.Server.Configuration
{
    public class WhiteboardSenderConfiguration
    {
        public int SendUpdateGroupSize { get; init; } = 500;
        public TimeSpan SendInterval { get; init; } = TimeSpan.FromMilliseconds(100);
    }
}
