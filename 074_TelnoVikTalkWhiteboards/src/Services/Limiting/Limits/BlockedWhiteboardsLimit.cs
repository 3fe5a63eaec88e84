/*
 * A memberless WhiteboardLimit variant; any two instances compare equal as records.
 */
namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

public record BlockedWhiteboardsLimit : WhiteboardLimit;
