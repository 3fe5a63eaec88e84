/*
 * Holds the kiosk configuration as flags, counts, key arrays, a theme, drinks and nested audio,
 * video, support, occupancy and screens settings. Almost every value is nullable so that null
 * marks an option left unset; ConferenceAutoExit is the one plain bool. With an internal
 * constructor and private setters, code outside this assembly obtains instances through Create,
 * which assigns everything in one step.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskConfiguration
    {
        /// <summary>
        /// Internal, so other assemblies can only get an instance through Create.
        /// </summary>
        internal KioskConfiguration()
        {
        }

        public bool? AutoLaunch { get; private set; }

        public bool? CanClose { get; private set; }

        /// <summary>
        /// Never null or blank after Create, which substitutes "latest" for such input.
        /// </summary>
        public string UpdatesChannel { get; private set; }

        public bool? AutoUpdate { get; private set; }

        public int? IdleTimeoutMinutes { get; private set; }

        public int? ProlongIdleMinutes { get; private set; }

        public int? ConfirmActivitySeconds { get; private set; }

        public Theme? Theme { get; private set; }

        /// <summary>
        /// Stored as passed, so null and empty arrays stay distinct.
        /// </summary>
        public string[] WallpaperKeys { get; private set; }

        public string[] ScreensaverKeys { get; private set; }

        public int? WaitScreensaverShow { get; private set; }

        public bool? WindowMode { get; private set; }

        public KioskAudioSettings Audio { get; private set; }

        public KioskVideoSettings Video { get; private set; }

        public bool? AutoPip { get; private set; }

        public bool? NoToolbars { get; private set; }

        public bool? JoinLeaveNotifications { get; private set; }

        public KioskSupportSettings Support { get; private set; }

        public bool? HideParticipantsWithoutVideo { get; private set; }

        public bool? HideParticipantLabels { get; private set; }

        public KioskDrink[] Drinks { get; private set; }

        public KioskOccupancySettings Occupancy { get; private set; }

        public KioskScreensSettings Screens { get; private set; }

        public bool? HideForBooking { get; private set; }

        /// <summary>
        /// Non-nullable, and Create defaults it to true, so a configuration built without the
        /// argument has it on, while every nullable option defaults to null.
        /// </summary>
        public bool ConferenceAutoExit { get; private set; }

        /// <summary>
        /// Every parameter is optional. Omitted ones leave the matching property null, except
        /// updatesChannel, which becomes "latest", and conferenceAutoExit, which becomes true.
        /// </summary>
        public static KioskConfiguration Create(
            bool? autoLaunch = null,
            bool? canClose = null,
            bool? autoUpdate = null,
            int? confirmActivitySeconds = null,
            int? idleTimeoutMinutes = null,
            int? prolongIdleMinutes = null,
            bool? windowMode = null,
            string[] wallpaperKeys = null,
            string[] screensaverKeys = null,
            int? waitScreensaverShow = null,
            Theme? theme = null,
            KioskAudioSettings audioSettings = null,
            KioskVideoSettings videoSettings = null,
            string updatesChannel = null,
            bool? autoPip = null,
            bool? noToolbars = null,
            bool? joinLeaveNotifications = null,
            KioskSupportSettings supportSettings = null,
            bool? hideParticipantsWithoutVideo = null,
            bool? hideParticipantLabels = null,
            KioskDrink[] drinks = null,
            KioskOccupancySettings occupancySettings = null,
            bool? hideForBooking = null,
            KioskScreensSettings screensSettings = null,
            bool conferenceAutoExit = true
        )
        {
            // Arguments are copied onto properties unchanged apart from UpdatesChannel. Arrays and
            // nested settings objects are assigned by reference, so later changes to a passed
            // array show through the configuration. Example: updatesChannel "  " or "" yields
            // "latest", while "beta" is kept.
            return new KioskConfiguration
            {
                AutoLaunch = autoLaunch,
                CanClose = canClose,
                AutoUpdate = autoUpdate,
                ConfirmActivitySeconds = confirmActivitySeconds,
                IdleTimeoutMinutes = idleTimeoutMinutes,
                ProlongIdleMinutes = prolongIdleMinutes,
                WindowMode = windowMode,
                WallpaperKeys = wallpaperKeys,
                ScreensaverKeys = screensaverKeys,
                WaitScreensaverShow = waitScreensaverShow,
                Theme = theme,
                Audio = audioSettings,
                Video = videoSettings,
                UpdatesChannel = string.IsNullOrWhiteSpace(updatesChannel) ? "latest" : updatesChannel,
                AutoPip = autoPip,
                JoinLeaveNotifications = joinLeaveNotifications,
                NoToolbars = noToolbars,
                Support = supportSettings,
                HideParticipantsWithoutVideo = hideParticipantsWithoutVideo,
                HideParticipantLabels = hideParticipantLabels,
                Drinks = drinks,
                Occupancy = occupancySettings,
                HideForBooking = hideForBooking,
                Screens = screensSettings,
                ConferenceAutoExit = conferenceAutoExit
            };
        }
    }
}
