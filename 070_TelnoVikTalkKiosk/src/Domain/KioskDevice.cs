/*
 * A media device identified by DeviceId, with a display Label.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskDevice
    {
        public KioskDevice()
        {
        }

        /// <summary>
        /// Takes the id first and the label second.
        /// </summary>
        public KioskDevice(string deviceId, string label)
        {
            Label = label;
            DeviceId = deviceId;
        }

        public string Label { get; private set; }
        public string DeviceId { get; private set; }
    }
}
