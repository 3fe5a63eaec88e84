namespace TelnoVik.Talk.Whiteboards.Services.Limiting.Limits;

/// <summary>
/// Carries a count and user IDs; record equality compares the enumerable by reference.
/// </summary>
public record LicensedWhiteboardsLimit(int LicenseCount, IEnumerable<string> UserIdsWithLicense) : SingleWhiteboardLimit;
