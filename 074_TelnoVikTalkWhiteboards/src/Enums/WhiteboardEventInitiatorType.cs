namespace TelnoVik.Talk.Whiteboards.Enums;

/// <summary>
/// Event initiator roles; Owner is 0 and so is the default value.
/// </summary>
public enum WhiteboardEventInitiatorType
{
    Owner        = 0,
    Editor       = 1,
    Administrator = 2,
}
