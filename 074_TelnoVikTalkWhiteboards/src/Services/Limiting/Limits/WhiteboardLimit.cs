namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

/// <summary>
/// Abstract memberless base; each limit kind is distinguished by its concrete record type.
/// </summary>
public abstract record WhiteboardLimit;
