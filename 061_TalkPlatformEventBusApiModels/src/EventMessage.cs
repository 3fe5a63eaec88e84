/*
 * Carries one domain event to a subscriber, with a payload of the caller's chosen type, tagged
 * with the subscription that matched it.
 */
using System;

namespace Talk.Platform.EventBus.Api.Models
{
    public class EventMessage<TPayload>
    {
        /// <summary>
        /// 订阅记录ID
        /// </summary>
        public required string SubscriptionId { get; init; }
        /// <summary>
        /// 业务领域
        /// </summary>
        public required string DomainId { get; init; }
        public required string EventId { get; init; }
        /// <summary>
        /// EventType is the only member not marked required; if unset it holds 0, which no
        /// EventType member names.
        /// </summary>
        public  EventType EventType { get; init; }
        /// <summary>
        /// 状态发生时的UTC时间
        /// </summary>
        public required DateTime EventTime { get; init; }
        /// <summary>
        /// 领域事件载荷
        /// </summary>
        public required TPayload Payload { get; init; }
    }
}
