/*
 * Holds what a kiosk reports about itself on sync: machine name, versions, platform, and its
 * camera, microphone, speaker, screen and mobile audio devices. Its properties mirror the
 * parameters of KioskDaemon.ModifyForSync except status. All are get-only and set once by the
 * constructor.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskDaemonSyncParameters
    {
        public KioskDaemonSyncParameters(string machineName,
                                         string version,
                                         string? frontVersion,
                                         KioskDevice[]? cameraDevices,
                                         KioskDevice[]? microphoneDevices,
                                         KioskDevice[]? speakerDevices,
                                         KioskScreenDevice[]? screenDevices,
                                         KioskPlatform? platform,
                                         KioskDevice[]? mobileAudioDevices)
        {
            MachineName = machineName;
            FrontVersion = frontVersion;
            Version = version;
            CameraDevices = cameraDevices;
            MicrophoneDevices = microphoneDevices;
            SpeakerDevices = speakerDevices;
            ScreenDevices = screenDevices;
            Platform = platform;
            MobileAudioDevices = mobileAudioDevices;
        }

        /// <summary>
        /// MachineName and Version are non-nullable here, while FrontVersion and Platform may be
        /// null. ModifyForSync keeps the stored value when FrontVersion or Platform is null.
        /// </summary>
        public string MachineName { get; }
        public string Version { get; }
        public string? FrontVersion { get; }

        public KioskDevice[]? CameraDevices { get; }

        public KioskDevice[]? MicrophoneDevices { get; }

        public KioskDevice[]? SpeakerDevices { get; }

        public KioskScreenDevice[]? ScreenDevices { get; }

        public KioskPlatform? Platform { get; }

        public KioskDevice[]? MobileAudioDevices { get; }
    }
}
