namespace TelnoVik.Talk.Resources;

/// <summary>
/// A user's resources against all resources of the domain, over the same period.
/// </summary>
public record ResourceCountResult(int Count, int TotalCount);
