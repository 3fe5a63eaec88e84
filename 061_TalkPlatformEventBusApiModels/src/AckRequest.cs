/*
 * Request body that acknowledges one event for one subscription.
 */
namespace Talk.Platform.EventBus.Api.Models
{
    public class AckRequest
    {
        public required string SubscriptionId { get; init; }
        public required string EventId { get; init; }

    }
}
