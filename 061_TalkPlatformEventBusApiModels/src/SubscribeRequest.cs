/*
 * Describes a subscription: the consumer asking, the event types wanted, an optional domain filter
 * and whether delivery uses streaming.
 */
namespace Talk.Platform.EventBus.Api.Models
{
    public class SubscribeRequest
    {
        /// <summary>
        /// 调用方的唯一标识
        /// </summary>
        public required string ConsumerId { get; init; }

        public required EventType[] EventTypes { get; init; }

        /// <summary>
        /// 业务域，精准匹配
        /// </summary>
        public SubscribeFilters Filters { get; init; }

        /// <summary>
        /// 是否使用streaming (default false)
        /// </summary>
        public bool UseStream { get; init; }
    }

    /// <summary>
    /// Filter set nested under SubscribeRequest.Filters; DomainIds is its only member.
    /// </summary>
    public class SubscribeFilters
    {
        public string[] DomainIds { get; init; }
    }
}
