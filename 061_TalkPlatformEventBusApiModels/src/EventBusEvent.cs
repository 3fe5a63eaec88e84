using System;

namespace Talk.Platform.EventBus.Api.Models
{
    /// <summary>
    /// 由框架填充，上层业务无需关心
    /// </summary>
    public class EventBusEvent
    {
        /// <summary>
        /// 随机分配的字符串(框架层面分配） <br />
        /// 唯一查询键
        /// </summary>
        public string EventId { get; init; }
        /// <summary>
        /// Defaults to 0 when unset, which matches no declared EventType member.
        /// </summary>
        public EventType EventType { get; init; }
        /// <summary>
        /// 业务领域
        /// </summary>
        public string DomainId { get; init; }
        /// <summary>
        /// 状态发生时的UTC时间
        /// </summary>
        public DateTime EventTime { get; init; }
        /// <summary>
        /// 由生产者定义
        /// 可携带增量，全量也可以
        /// </summary>
        public object Payload { get; init; }
    }

}
