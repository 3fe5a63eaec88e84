/*
 * Result of a status update, holding the resulting presence status.
 */
namespace Talk.Platform.EventBus.Api.Models.Presence
{
    public class PresenceStatusStateUpdateResponse
    {
        public PresenceStatus Status { get; init; }
    }
}
