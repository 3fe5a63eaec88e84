/*
 * Default values for frame, shape, arrow, sticker, font and pen-line properties. Colors are named
 * keys such as "sticker-pale-yellow" rather than color codes, apart from "transparent".
 */
namespace TelnoVik.Talk.Whiteboards.Constants;

public static class WhiteboardPropertyDefaults
{
    public const string FrameFillColor = "frame-fill-white";
    public const string FrameTitle = "Фрейм";
    public const string StrokeColor = "shape-stroke-steel-gray";
    /// <summary>
    /// A plain number that equals WhiteboardArrowConstants.StrokeWidths.Three.
    /// </summary>
    public const double StrokeWidth = 3;
    public const string FillColor = "transparent";
    public const string ArrowStrokeColor = "connector-sonic-silver";
    public const string StickerColor = "sticker-pale-yellow";
    public const string FontColor = "text-fill-nero";
    public const string FontLightColor = "text-fill-white";
    public const string FontBackgroundColor = "transparent";
    public const string PenLineBlackColor = "pencil-nero";
}
