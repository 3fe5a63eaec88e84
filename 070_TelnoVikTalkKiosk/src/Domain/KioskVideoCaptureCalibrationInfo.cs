/*
 * Result of a video-capture calibration: the calibrated device, the detection type used and when
 * the calibration ran. Properties have private setters, so only the constructors set them.
 */
using TelnoVik.Talk.Common.Attributes;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskVideoCaptureCalibrationInfo
    {
        /// <summary>
        /// Marked for BSON use; it leaves all properties at their defaults.
        /// </summary>
        [UsedAsBsonConstructor]
        public KioskVideoCaptureCalibrationInfo()
        {
        }

        public KioskVideoCaptureCalibrationInfo(
            KioskDevice calibratedDevice,
            KioskVideoCaptureDetectionType detectionType,
            DateTime calibrationDate)
        {
            CalibratedDevice = calibratedDevice;
            DetectionType = detectionType;
            CalibrationDate = calibrationDate;
        }

        public KioskDevice CalibratedDevice { get; private set; }
        public KioskVideoCaptureDetectionType DetectionType { get; private set; }
        public DateTime CalibrationDate { get; private set; }
    }
}
