/*
 * String and numeric values for arrow elements: cap styles, stroke types, stroke widths and arrow
 * types, plus the allowed range for relative points.
 */
namespace TelnoVik.Talk.Whiteboards.Constants;

public static class WhiteboardArrowConstants
{
    /// <summary>
    /// The bounds stop just short of ±0.5, so 0.5 or -0.5 falls outside the range while 0.499 is
    /// inside.
    /// </summary>
    public static readonly (double min, double max) RelativePointRange = (-0.499, 0.499);

    public static class CapStyles
    {
        public const string None          = "none";
        public const string Arrow         = "arrow";
        public const string Stealth       = "stealth";
        public const string FilledTriangle = "filled_triangle";
        public const string Diamond       = "diamond";
        public const string FilledOval    = "filled_oval";
    }

    public static class StrokeTypes
    {
        public const string Regular  = "regular";
        public const string Dashed   = "dashed";
        public const string Dotted   = "dotted";
    }

    public static class StrokeWidths
    {
        /// <summary>
        /// Each width is a plain number named after its value; Three equals
        /// WhiteboardPropertyDefaults.StrokeWidth.
        /// </summary>
        public const double Three  = 3;
        public const double Six    = 6;
        public const double Nine   = 9;
        public const double Twelve = 12;
    }

    public static class Types
    {
        public const string Straight = "straight";
        public const string Elbowed  = "elbowed";
        public const string Curved   = "curved";
    }
}
