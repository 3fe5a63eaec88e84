namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

/// <summary>
/// A memberless WhiteboardLimit variant, told apart from others only by its type.
/// </summary>
public record UnlimitedWhiteboardsLimit : WhiteboardLimit;
