/*
 * Groups four timeouts, each defaulting to five seconds, with init-only setters so values are
 * fixed once the object is initialized.
 */
using System;

namespace TelnoVik.Talk.Whiteboards.Server.Configuration
{
    public class WhiteboardAfterDisconnectTtlConfiguration
    {
        public TimeSpan DisconnectUserTimeout { get; init; } = TimeSpan.FromSeconds(5);
        public TimeSpan HideCursorTimeout { get; init; } = TimeSpan.FromSeconds(5);
        public TimeSpan HideSelectionTimeout { get; init; } = TimeSpan.FromSeconds(5);
        public TimeSpan DisableSpotlightTimeout { get; init; } = TimeSpan.FromSeconds(5);
    }
}
