/*
 * A display reported by a kiosk: a KioskDevice extended with a primary-screen flag and its touch
 * support.
 */
using Talk.Platform.Common.Data;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskScreenDevice : KioskDevice
    {
        public KioskScreenDevice()
        {
        }

        public KioskScreenDevice(string deviceId, string label, bool primary, DeviceTouchSupport touchSupport)
            : base(deviceId, label)
        {
            Primary = primary;
            TouchSupport = touchSupport;
        }

        /// <summary>
        /// Get-only, so only the full constructor sets these. The parameterless one leaves Primary
        /// false and TouchSupport at its default.
        /// </summary>
        public bool Primary { get; }
        public DeviceTouchSupport TouchSupport { get; }
    }
}
