/*
 * Message carrying the domain and user identifiers for a limit change.
 */
namespace TelnoVik.Talk.Users.FeatureLimits.Events;

public class UserFeatureLimitChangedEvent
{
    public string DomainId { get; init; } = null!;

    public string UserId { get; init; } = null!;
}
