namespace Talk.Platform.EventBus.Api.Models.Presence
{
    public class UserHeartbeatInfo
    {
        public required string DomainId { get; init; }
        public required string UserId { get; init; }
        /// <summary>
        /// 设备Id
        /// </summary>
        public required string[] DeviceIds { get; init; }
        /// <summary>
        /// 房间名称 
        /// </summary>
        /// <remarks>
        /// room: 平台维护房间; meeting_192@conference:xxx ，其中192表示会议号，xxx表示对应的用户ID
        /// </remarks>
        public required string[] RoomNames { get; init; }
    }
}
