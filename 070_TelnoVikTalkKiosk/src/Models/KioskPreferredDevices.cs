/*
 * Holds the optional preferred kiosk devices for audio, video and an embedded controller screen.
 */
using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Models;

public record KioskPreferredDevices(KioskDevice? PreferredMic, KioskDevice? PreferredSpeaker, KioskDevice? PreferredCamera, KioskDevice? PreferredVideoCapture, KioskDevice? EmbeddedControllerScreen)
{
    /// <summary>
    /// True when at least one of the five device slots is set; a record with all slots null yields
    /// false.
    /// </summary>
    public bool HasAnyDevice => PreferredMic != null || PreferredSpeaker != null || PreferredCamera != null || PreferredVideoCapture != null || EmbeddedControllerScreen != null;
}
