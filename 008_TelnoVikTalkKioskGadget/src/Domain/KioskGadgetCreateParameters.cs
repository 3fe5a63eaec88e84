/*
 * Input for creating a gadget: kiosk, gadget type and wallpaper keys.
 */
namespace TelnoVik.Talk.Kiosk.Gadget.Domain;

public record KioskGadgetCreateParameters(string KioskId, KioskGadgetType Type, string[] WallpaperKeys);
