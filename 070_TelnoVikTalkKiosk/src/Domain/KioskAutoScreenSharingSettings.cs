/*
 * Holds one auto screen-sharing flag; both constructors leave it false unless the second receives
 * true.
 */
using TelnoVik.Talk.Common.Attributes;

namespace TelnoVik.Talk.Kiosk.Domain;

public class KioskAutoScreenSharingSettings
{
    [UsedAsBsonConstructor]
    public KioskAutoScreenSharingSettings()
    {
    }

    public KioskAutoScreenSharingSettings(bool isEnabled = false)
    {
        IsEnabled = isEnabled;
    }

    public bool IsEnabled { get; private set; }
}
