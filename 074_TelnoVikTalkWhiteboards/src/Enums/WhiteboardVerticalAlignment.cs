namespace TelnoVik.Talk.Whiteboards.Enums;

/// <summary>
/// Vertical alignment; Top is 0 and therefore the default value.
/// </summary>
public enum WhiteboardVerticalAlignment
{
    Top    = 0,
    Center = 1,
    Bottom = 2
}
