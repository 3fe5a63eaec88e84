/*
 * Holds kiosk subsystem settings; the default wallpaper address must be supplied.
 */
namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskSubsystemConfiguration
{
    public required string DefaultWallpaperAddress { get; init; }
}
