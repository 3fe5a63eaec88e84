/*
 * Session-state settings: a five-second check interval plus a nested after-disconnect timeout
 * section created by default.
 */
using System;

namespace TelnoVik.Talk.Whiteboards.Server.Configuration
{
    public class WhiteboardSessionStateConfiguration
    {
        public TimeSpan CheckInterval { get; init; } = TimeSpan.FromSeconds(5);

        public WhiteboardAfterDisconnectTtlConfiguration AfterDisconnectTtl { get; init; } = new();
    }
}
