/*
 * Presence status payload pairing a user id with that user's status.
 */
using System.Text.Json;

namespace Talk.Platform.EventBus.Api.Models.Presence
{
    public class PresenceStatusEventPayload
    {
        public PresenceStatus Status { get; init; }

        public string UserId { get; init; }
    }
}
