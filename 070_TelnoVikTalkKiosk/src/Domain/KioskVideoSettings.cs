/*
 * Holds optional kiosk video preferences, each of which may be null: camera width, pixel-density
 * binding, send and receive quality, starting muted, preferred devices and automatic screen
 * sharing. The constructor is internal and every setter private, so outside this assembly
 * instances come only from Create.
 */
namespace TelnoVik.Talk.Kiosk.Domain;

public class KioskVideoSettings
{
    internal KioskVideoSettings()
    {
    }

    /// <summary>
    /// Each argument defaults to null and is copied into the matching property, with bindToPpi
    /// going to BindToPPI.
    /// </summary>
    public static KioskVideoSettings Create(bool? wideCamera = null, bool? bindToPpi = null, int? recvVideoQuality = null, int? sendVideoQuality = null, bool? startMuted = null, KioskDevice? preferredCamera = null, KioskDevice? preferredVideoCapture = null, KioskAutoScreenSharingSettings? autoScreenSharing = null)
    {
        return new KioskVideoSettings
        {
            WideCamera = wideCamera,
            BindToPPI = bindToPpi,
            RecvVideoQuality = recvVideoQuality,
            SendVideoQuality = sendVideoQuality,
            StartMuted = startMuted,
            PreferredCamera = preferredCamera,
            PreferredVideoCapture = preferredVideoCapture,
            AutoScreenSharing = autoScreenSharing,
        };
    }

    public bool? WideCamera { get; private set; }
    public bool? StartMuted { get; private set; }
    public int? RecvVideoQuality { get; private set; }
    public int? SendVideoQuality { get; private set; }
    public bool? BindToPPI { get; private set; }
    public KioskDevice? PreferredCamera { get; private set; }
    public KioskDevice? PreferredVideoCapture { get; private set; }
    public KioskAutoScreenSharingSettings? AutoScreenSharing { get; private set; }
}
