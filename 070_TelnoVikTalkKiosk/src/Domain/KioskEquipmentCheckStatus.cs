/*
 * Snapshot of the last equipment check: one status each for the camera, microphone and speakers,
 * plus when the check ran. Properties are init-only, and KioskDaemon.ModifyEquipmentCheckStatus
 * stores the whole snapshot at once.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskEquipmentCheckStatus
    {
        public KioskEquipmentCheckStatus()
        {
        }

        public KioskEquipmentCheckStatus(
            KioskDeviceCheckStatus cameraCheckStatus,
            KioskDeviceCheckStatus microphoneCheckStatus,
            KioskDeviceCheckStatus speakersCheckStatus,
            DateTime lastCheckDate)
        {
            CameraCheckStatus = cameraCheckStatus;
            MicrophoneCheckStatus = microphoneCheckStatus;
            SpeakersCheckStatus = speakersCheckStatus;
            LastCheckDate = lastCheckDate;
        }

        public KioskDeviceCheckStatus CameraCheckStatus { get; init; }

        public KioskDeviceCheckStatus MicrophoneCheckStatus { get; init; }

        public KioskDeviceCheckStatus SpeakersCheckStatus { get; init; }

        public DateTime LastCheckDate { get; init; }
    }
}
