/*
 * Defines the presence states a user can hold and the presence events reported against them; both
 * enums number their members from 1.
 */
namespace Talk.Platform.EventBus.Api.Models.Presence
{
    public enum PresenceStatus
    {
        Offline = 1,
        Online = 2,
        Dnd = 3,
        OnMeeting = 4
    }

    public enum PresenceEvent
    {
        /// <summary>
        /// 自动上线
        /// </summary>
        Online = 1,
        /// <summary>
        /// 手动上线
        /// </summary>
        OnlineManual = 2,
        Offline = 3,
        EnterMeeting = 4,
        LeaveMeeting = 5,
        Dnd = 6
    }
}
