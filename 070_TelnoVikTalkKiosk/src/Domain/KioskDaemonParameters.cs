/*
 * Defines the settings payload for applying one change to many kiosks at once, plus the nested
 * audio, video, auto screen sharing and screens records it carries. Most values are nullable, so a
 * payload can leave a setting unspecified. DataAnnotations attributes bound the video quality and
 * the speaker volume. Those bounds apply only when the object is run through a validator.
 */
using System.ComponentModel.DataAnnotations;


namespace TelnoVik.Talk.Kiosk.Domain
{
    /// <summary>
    /// Every value is fixed by the single constructor: Support and Drinks are get-only, and the
    /// rest have private setters.
    /// </summary>
    public class KioskDaemonMassUpdateParameters
    {
        public KioskDaemonMassUpdateParameters(KioskMassUpdateAudioSettings? audio,
                                               KioskMassUpdateVideoSettings? video,
                                               string? updatesChannel,
                                               bool? autoUpdate,
                                               bool? autoLaunch,
                                               bool? canClose,
                                               bool? autoPip,
                                               bool? noToolbars,
                                               bool? joinLeaveNotifications,
                                               bool? ignoreMassUpdate,
                                               string[]? wallpaperKeys,
                                               string[]? screensaverKeys,
                                               int? waitScreensaverShow,
                                               KioskSupportSettings support,
                                               bool? hideParticipantsWithoutVideo,
                                               bool? hideParticipantLabels,
                                               KioskDrink[]? drinks,
                                               KioskOccupancySettings occupancy,
                                               bool? hideForBooking,
                                               KioskMassUpdateScreensSettings screens,
                                               bool? conferenceAutoExit)
        {
            Audio = audio;
            Video = video;
            UpdatesChannel = updatesChannel;
            AutoUpdate = autoUpdate;
            AutoLaunch = autoLaunch;
            CanClose = canClose;
            AutoPip = autoPip;
            NoToolbars = noToolbars;
            JoinLeaveNotifications = joinLeaveNotifications;
            IgnoreMassUpdate = ignoreMassUpdate;
            WallpaperKeys = wallpaperKeys;
            ScreensaverKeys = screensaverKeys;
            WaitScreensaverShow = waitScreensaverShow;
            Support = support;
            HideParticipantsWithoutVideo = hideParticipantsWithoutVideo;
            HideParticipantLabels = hideParticipantLabels;
            Drinks = drinks;
            Occupancy = occupancy;
            HideForBooking = hideForBooking;
            Screens = screens;
            ConferenceAutoExit = conferenceAutoExit;
        }

        public KioskMassUpdateAudioSettings? Audio { get; private set; }

        public KioskMassUpdateVideoSettings? Video { get; private set; }

        public string? UpdatesChannel { get; private set; }

        public bool? AutoUpdate { get; private set; }

        public bool? AutoLaunch { get; private set; }

        public bool? CanClose { get; private set; }

        public bool? AutoPip { get; private set; }

        public bool? NoToolbars { get; private set; }

        public bool? JoinLeaveNotifications { get; private set; }

        public bool? IgnoreMassUpdate { get; private set; }

        public string[]? WallpaperKeys { get; private set; }

        public string[]? ScreensaverKeys { get; private set; }

        public int? WaitScreensaverShow { get; private set; }

        public KioskSupportSettings Support { get; }

        public bool? HideParticipantsWithoutVideo { get; private set; }

        public bool? HideParticipantLabels { get; private set; }

        public KioskDrink[]? Drinks { get; }

        /// <summary>
        /// Declared nullable although its constructor parameter is not; whatever is passed in is
        /// stored as is.
        /// </summary>
        public KioskOccupancySettings? Occupancy { get; private set; }

        public bool? HideForBooking { get; private set; }

        public KioskMassUpdateScreensSettings? Screens { get; private set; }

        public bool? ConferenceAutoExit { get; private set; }
    }

    /// <summary>
    /// A record with value equality and public setters, so instances can be filled with object
    /// initializers.
    /// </summary>
    public record KioskMassUpdateVideoSettings()
    {
        public bool? WideCamera { get; set; }
        /// <summary>
        /// Accepts exactly 2160, 1080, 720 or null; a value such as 480 fails validation with the
        /// attribute's message.
        /// </summary>
        [AllowedValues(2160, 1080, 720, null, ErrorMessage = "Доступные разрешения видео: 2160, 1080, 720")]
        public int? SendVideoQuality { get; set; }
        public bool? StartMuted { get; set; }
        public KioskMassUpdateAutoScreenSharingSettings? AutoScreenSharing { get; set; }
    }

    public record KioskMassUpdateAudioSettings()
    {
        public bool? Agc { get; set; }
        public bool? Ns { get; set; }
        public bool? StartMuted { get; set; }

        /// <summary>
        /// The range is inclusive, 0 to 1: 0.5 passes and 1.2 fails. A null volume is not rejected
        /// by Range.
        /// </summary>
        [Range(0d, 1d, ErrorMessage = "Громкость звука должна быть в диапазоне от 0 до 1")]
        public float? DefaultSpeakerVolume { get; set; }
    }

    /// <summary>
    /// The flag is init-only, so it can be given only when the record is created.
    /// </summary>
    public record KioskMassUpdateAutoScreenSharingSettings
    {
        public KioskMassUpdateAutoScreenSharingSettings(bool? isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool? IsEnabled { get; init; }
    }

    /// <summary>
    /// Carries the same two flags as KioskScreensSettings, without the controller screen device.
    /// </summary>
    public record KioskMassUpdateScreensSettings
    {
        public KioskMassUpdateScreensSettings(bool? useSecondScreenForScreenShare, bool? embeddedControllerEnabled)
        {
            UseSecondScreenForScreenShare = useSecondScreenForScreenShare;
            EmbeddedControllerEnabled = embeddedControllerEnabled;
        }

        public bool? UseSecondScreenForScreenShare { get; init; }

        public bool? EmbeddedControllerEnabled { get; init; }
    }
}
