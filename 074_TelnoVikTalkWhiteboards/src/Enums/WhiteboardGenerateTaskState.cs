namespace TelnoVik.Talk.Whiteboards.Enums;

/// <summary>
/// Task states start at 1, so the default value 0 matches no state.
/// </summary>
public enum WhiteboardGenerateTaskState
{
    Processing = 1,
    Success    = 2,
    Error      = 3
}
