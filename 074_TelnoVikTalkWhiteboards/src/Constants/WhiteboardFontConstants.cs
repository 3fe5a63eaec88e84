/*
 * Font weight and style strings; both groups use "normal", so that value alone doesn't show which
 * property it belongs to.
 */
namespace TelnoVik.Talk.Whiteboards.Constants;

public static class WhiteboardFontConstants
{
    public static class Weights
    {
        public const string Normal = "normal";
        public const string Bold   = "bold";
    }

    public static class Styles
    {
        public const string Normal = "normal";
        public const string Italic = "italic";
    }
}
