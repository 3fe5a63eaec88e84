/*
 * Type strings for whiteboard elements, with Unsupported kept as a separate value beside the seven
 * named kinds; note "pen-line" uses a hyphen.
 */
namespace TelnoVik.Talk.Whiteboards.Constants;

public static class WhiteboardElementTypes
{
    public const string Sticker = "sticker";
    public const string Textbox = "textbox";
    public const string Arrow   = "arrow";
    public const string Shape   = "shape";
    public const string Image   = "image";
    public const string Frame   = "frame";
    public const string PenLine = "pen-line";
    public const string Unsupported = "unsupported";
}
