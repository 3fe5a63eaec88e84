namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

/// <summary>
/// LicensedWhiteboardsLimit derives from this, so type checks for it also match licensed limits.
/// </summary>
public record SingleWhiteboardLimit : WhiteboardLimit;
