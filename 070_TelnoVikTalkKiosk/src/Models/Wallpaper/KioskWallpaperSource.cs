/*
 * Wallpaper origins with explicit values 0 to 3, so Undefined is the default zero value.
 */
namespace TelnoVik.Talk.Kiosk.Models.Wallpaper
{
    public enum KioskWallpaperSource
    {
        Undefined = 0,
        Talk = 1,
        User = 2,
        Local = 3,
    }
}
