/*
 * Immutable record whose DomainId and UserId must be set on creation.
 */
namespace TelnoVik.Talk.Platform.Users.Events;

public record UserDisabledEvent
{
    public required string DomainId { get; init; }
    public required string UserId { get; init; }
}
