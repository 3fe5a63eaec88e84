namespace TelnoVik.Talk.Whiteboards.Helpers;

/// <summary>
/// Direction in which a connector leaves or enters its target.
/// </summary>
public enum ConnectorDirection
{
    /// <summary>
    /// Against horizontal axis, to the left
    /// </summary>
    Left = 0,

    /// <summary>
    /// Towards horizontal axis, to the right
    /// </summary>
    Right = 1,

    /// <summary>
    /// Against vertical axis, to the up
    /// </summary>
    Up = 2,

    /// <summary>
    /// Towards vertical axis, to the down
    /// </summary>
    Down = 3,
}
