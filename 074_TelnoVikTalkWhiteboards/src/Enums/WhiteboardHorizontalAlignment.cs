namespace TelnoVik.Talk.Whiteboards.Enums;

/// <summary>
/// Horizontal alignment; Left is 0 and therefore the default value.
/// </summary>
public enum WhiteboardHorizontalAlignment
{
    Left   = 0,
    Center = 1,
    Right  = 2
}
