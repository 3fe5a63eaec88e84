namespace TelnoVik.Talk.Email.Abstractions;

/// <summary>
/// One message per Keys within Period.
/// </summary>
public record UserEmailResendLimitSettings(TimeSpan Period, string[] Keys);
