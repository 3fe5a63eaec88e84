/*
 * String action names grouped by feature area in nested classes. Nesting lets actions share a
 * member name while keeping distinct values, as with the four Ping constants. Most values carry
 * their group's prefix, but several do not. Any code matching these strings sees only the value,
 * so spellings below must be copied exactly.
 */
namespace TelnoVik.Talk.WebSockets;

public static class WsActions
{
    public const string Connect = "connect";
    public const string Authenticate = "authenticate";
    /// <summary>
    /// Distinct from Chat.Ping, Room.Ping and Stream.Ping, whose values all differ from "ping" and
    /// from each other.
    /// </summary>
    public const string Ping = "ping";

    public static class Chat
    {
        public const string Join = "chat_join";
        public const string Leave = "chat_leave";
        public const string Send = "chat_send";
        public const string Remove = "chat_remove";
        public const string Clear = "chat_clear";
        /// <summary>
        /// The value uses the short form "newmsg", not "new_message".
        /// </summary>
        public const string NewMessage = "chat_newmsg";
        public const string SetReaction = "chat_set_reaction";
        public const string Ping = "chat_ping";

        /// <summary>
        /// These three are past-tense names, unlike the verb names above. MessageUpdated and
        /// ChatMessageRemoved join "msg" and the verb without an underscore, while
        /// ChatMessageReactionsUpdated keeps underscores.
        /// </summary>
        public const string MessageUpdated = "chat_msgupdated";
        public const string ChatMessageRemoved = "chat_msgremoved";
        public const string ChatMessageReactionsUpdated = "chat_msg_reactions_updated";
    }

    public static class Messaging
    {
        /// <summary>
        /// Messaging values use the prefix "message_", not the class name.
        /// </summary>
        public const string Subscribe = "message_subscribe";
        public const string Send = "message_send";
        public const string Received = "message_received";
        public const string Unsubscribe = "message_unsubscribe";
    }

    public static class Client
    {
        public const string Status = "client_status";
        /// <summary>
        /// SetDeviceType has no "client_" prefix, unlike Status.
        /// </summary>
        public const string SetDeviceType = "set_device_type";
    }

    public static class Admin
    {
        public const string SubscribeUserEvents = "admin_subscribe_user_events";
        /// <summary>
        /// The capital S in UnSubscribe exists only in the C# name; the value is all lower case.
        /// </summary>
        public const string UnSubscribeUserEvents = "admin_unsubscribe_user_events";
        public const string UserEvent = "admin_user_event";
    }
    
    public static class Room
    {
        public const string Join = "room_join";
        public const string Leave = "room_leave";
        public const string Ping = "room_ping";

        /// <summary>
        /// The join group spans Join, Leave, Ping and RejectJoin; RejectJoin's value keeps the
        /// "room_" prefix like the rest.
        /// </summary>
        public const string RejectJoin = "room_reject_join";

        public const string EndConference = "room_end_conference";
        public const string ConferenceDurationLimitStarted = "room_conference_duration_limit_started";
        public const string ConferenceEndsSoonNotification = "room_conference_ends_soon_notification";

        public const string SettingsUpdate = "room_settings_update";
        /// <summary>
        /// The value ends in "pin_change", not "pin_update".
        /// </summary>
        public const string PinUpdate = "room_pin_change";

        public const string StopRecording = "room_stop_recording";
        public const string PauseRecording = "room_pause_recording";
        public const string ResumeRecording = "room_resume_recording";
        public const string SetImmutableRecording = "room_set_immutable_recording";
        public const string UnsetImmutableRecording = "room_unset_immutable_recording";
        public const string FailStartAutoRecording = "room_fail_start_auto_recording";
        public const string KickUser = "room_kick";
        public const string SetUserName = "room_set_user_name";

        public const string StartSendEvents = "room_start_send_events";
        public const string StopSendEvents = "room_stop_send_events";

        public const string SendEvent = "room_send_event";
        /// <summary>
        /// Timer values put the noun before the verb ("room_timer_change"), the reverse of the
        /// member names.
        /// </summary>
        public const string ChangeTimer = "room_timer_change";
        public const string DeleteTimer = "room_timer_delete";
        
        public const string GetTranslatorCapabilities = "room_get_translator_capabilities";
        public const string AddTranslator = "room_add_translator";
        
        /// <summary>
        /// Session hall values nest "session_hall" after "room_", unlike the member names, which
        /// drop "Room".
        /// </summary>
        public const string SessionHallJoin = "room_session_hall_join";
        public const string SessionHallLeave = "room_session_hall_leave";

        public const string UpdateConferenceInfo = "room_update_conference_info";

        public const string SoundpadUpdated = "room_soundpad_updated";
        
        /// <summary>
        /// ChangeName has no "room_" prefix and is separate from SetUserName, whose value is
        /// "room_set_user_name".
        /// </summary>
        public const string ChangeName = "change_name";
    }

    public static class Stream
    {
        /// <summary>
        /// Join through Remove use the prefix "stream_chat_", while the last two use only
        /// "stream_".
        /// </summary>
        public const string Join = "stream_chat_join";
        public const string Leave = "stream_chat_leave";
        public const string Ping = "stream_chat_ping";
        public const string Send = "stream_chat_send";
        public const string SetReaction = "stream_chat_set_reaction";
        public const string Remove = "stream_chat_remove";
        /// <summary>
        /// The value reads "stream_count_updated", in a different word order from the member name.
        /// </summary>
        public const string UpdateCountMembers = "stream_count_updated";
        public const string StatusChange = "stream_status_change";
    }

    public static class Resource
    {
        public const string Open = "resource_open";
        public const string ActiveGet = "resource_active_get";
        public const string Close = "resource_close";
        public const string PropsChange = "resource_props_change";
        public const string StateChange = "resource_state_change";
        public const string AccessChanged = "resource_access_changed";
        public const string Deleted = "resource_deleted";
    }

    public static class Broadcasting
    {
        /// <summary>
        /// Only the subscription pair starts with "broadcasting_". The other three put the verb
        /// first and end in "broadcasting_task", and SendBroadcastingTaskAction's value drops
        /// "Action".
        /// </summary>
        public const string BroadcastingTaskSubscription = "broadcasting_task_subscription";
        public const string BroadcastingTaskUnsubscription = "broadcasting_task_unsubscription";
        public const string SendBroadcastingTaskAction = "send_broadcasting_task";
        public const string ErrorBroadcastingTask = "error_broadcasting_task";
        public const string RejectBroadcastingTask = "reject_broadcasting_task";
    }
    public static class Lobby
    {
        /// <summary>
        /// The value names a ticket, while the member name says User.
        /// </summary>
        public const string SubscribeUser = "lobby_subscribe_ticket";
        public const string PushTickets  = "lobby_push_tickets";
        public const string TicketAccepted = "lobby_ticket_accepted"; // Заявка принята
        public const string TicketRejected = "lobby_ticket_rejected"; // Заявка отклонена
    }
    
    /// <summary>
    /// All Kiosk values begin with "kiosk_".
    /// </summary>
    public static class Kiosk
    {
        public const string Register = "kiosk_register";
        public const string Accepted = "kiosk_accepted";
        public const string EquipmentCheck = "kiosk_equipment_check";
        public const string SettingsChanged = "kiosk_settings_changed";
        public const string ControlChanged = "kiosk_control_changed";
        public const string WallpaperChanged = "kiosk_wallpaper_changed";
        public const string ScreensaverChanged = "kiosk_screensaver_changed";
        public const string Deactivated = "kiosk_deactivated";
        public const string ConferenceStarted = "kiosk_conference_started";
        public const string ConferenceFinished = "kiosk_conference_finished";
        public const string BlockedStatusChanged = "kiosk_blocked_status_changed";
        public const string StatusCheck = "kiosk_status_check";
        public const string VideoCaptureCalibration = "kiosk_video_capture_calibration";
        public const string CollectDeviceLogs = "kiosk_collect_device_logs";


        public static class Gadget
        {
            /// <summary>
            /// Distinct from Kiosk.Register because the value includes "gadget".
            /// </summary>
            public const string Register = "kiosk_gadget_register";
        }
    }

    public static class StreamingRecognition
    {
        public const string TranscriptMessages = "streaming_recognition_transcript_messages";
    }

    public static class DeepFakeDetector
    {
        public const string TaskComplete = "deep_fake_detector_task_complete";
    }

    public static class Poll
    {
        public const string Created = "poll_created";
        public const string Removed = "poll_removed";
        /// <summary>
        /// RemovedAll uses the plural prefix "polls_", not "poll_".
        /// </summary>
        public const string RemovedAll = "polls_removed";
        public const string VotesChanged = "poll_votes_changed";
        public const string PollVoted = "poll_voted";
        /// <summary>
        /// VoteRetracted has no "poll_" prefix, unlike the other members of this group.
        /// </summary>
        public const string VoteRetracted = "vote_retracted";
        public const string Updated = "poll_updated";
        public const string Completed = "poll_completed";
        public const string Published = "poll_published";
    }

    public static class User
    {
        /// <summary>
        /// The value uses plural "users", unlike "user_status" below.
        /// </summary>
        public const string WatchStatus = "watch_users_status";
        public const string Status = "user_status";
    }
}
