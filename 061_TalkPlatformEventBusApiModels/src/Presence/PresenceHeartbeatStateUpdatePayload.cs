using System.Collections.Generic;

namespace Talk.Platform.EventBus.Api.Models.Presence
{
    /// <summary>
    /// 心跳状态更新请求载荷
    /// </summary>
    public class PresenceHeartbeatStateUpdatePayload
    {
        /// <summary>
        /// key是用户Id value是需要更新的房间或设备信息
        /// </summary>
        public required Dictionary<string, UserHeartbeatInfo> Users { get; init; }
    }
}
