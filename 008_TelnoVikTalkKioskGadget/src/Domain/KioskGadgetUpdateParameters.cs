/*
 * Input for editing a gadget's title, type and wallpaper keys.
 */
namespace TelnoVik.Talk.Kiosk.Gadget.Domain;

public record KioskGadgetUpdateParameters(string Title, KioskGadgetType Type, string[] WallpaperKeys);
