/*
 * A user's personal access token record, checked by expiry and by whether its last-activity date
 * is stale under the five-minute throttle shared with domain application keys.
 */
using Backyard.Data;

namespace TelnoVik.Talk.Platform.UserDomains.Applications.Domain;

/// <summary>
/// A user's own API token ("talkusr." prefix); only its SHA-256 hash is stored.
/// </summary>
public class PersonalAccessToken : IHasPrimaryKey<string>
{
    public const string Prefix = "talkusr.";

    public string Id { get; set; } = null!;
    public string DomainId { get; set; } = null!;
    public string UserId { get; set; } = null!;
    public string TokenHash { get; set; } = null!;
    public DateTime? ExpirationDate { get; set; }
    public DateTime? LastActivityDate { get; set; }
    public bool IsRemoved { get; set; }

    /// <summary>
    /// No ExpirationDate means the token never expires; a date equal to the current UTC time
    /// already counts as expired.
    /// </summary>
    public bool IsExpired() => ExpirationDate.HasValue && ExpirationDate.Value <= DateTime.UtcNow;

    public bool IsRequiredUpdateLastActivityDate() => LastActivityDateThrottle.IsRequired(LastActivityDate);
}
