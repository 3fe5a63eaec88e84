/*
 * Holds one nullable check-out flag: null after the BSON-marked parameterless constructor,
 * otherwise whatever the second constructor receives.
 */
using TelnoVik.Talk.Common.Attributes;

namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskCheckOutSettings
    {
        [UsedAsBsonConstructor]
        public KioskCheckOutSettings()
        {
        }

        public KioskCheckOutSettings(bool? isEnabled = null)
        {
            IsEnabled = isEnabled;
        }

        public bool? IsEnabled { get; private set; }
    }
}
