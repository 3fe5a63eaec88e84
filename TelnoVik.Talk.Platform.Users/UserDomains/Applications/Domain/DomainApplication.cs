using System.Net;
using Backyard.Data;

namespace TelnoVik.Talk.Platform.UserDomains.Applications.Domain;

/// <summary>
/// An API key of a domain: what it may do (scopes), until when and from which addresses.
/// </summary>
public class DomainApplication : IHasPrimaryKey<string>
{
    public string Id { get; set; } = null!;
    public string DomainId { get; set; } = null!;
    public string Key { get; set; } = null!;
    public string Title { get; set; } = null!;
    /// <summary>
    /// The API key itself, as sent in X-Auth-Token or X-API-Key.
    /// </summary>
    public string Token { get; set; } = null!;
    public Dictionary<ScopeType, ScopeRestrictionType> Scopes { get; set; } = [];
    /// <summary>
    /// Allowed client networks in CIDR form ("10.0.0.0/8"); empty allows any address.
    /// </summary>
    public List<string> AllowedNetworks { get; set; } = [];
    public DateTime? ExpirationDate { get; set; }
    public DateTime? LastActivityDate { get; set; }
    public bool IsRemoved { get; set; }

    public bool IsExpired() => ExpirationDate.HasValue && ExpirationDate.Value <= DateTime.UtcNow;

    public bool IsRestricted(IPAddress address) =>
        AllowedNetworks.Count > 0 && !AllowedNetworks.Any(network => IPNetwork.TryParse(network, out var parsed) && parsed.Contains(address));

    public bool IsRequiredUpdateLastActivityDate() => LastActivityDateThrottle.IsRequired(LastActivityDate);
}

public enum ScopeRestrictionType
{
    Read,
    Full,
}

public enum ScopeType
{
    Profiles,
    Calendar,
    CalendarControl,
    Rooms,
    Reporting,
    Kiosk,
    Recording,
    Routing,
    OnlineStats,
    Applications,
    Roles,
    CorpTelephony,
    SpectatorRegistration,
    StreamEvents,
    Federations,
    DomainRedirect,
    DeepFakeDetection,
    Survey,
    Webhooks,
    MessengerStats,
    MessengerLicense,
    ActiveRecording,
}

internal static class LastActivityDateThrottle
{
    public static readonly TimeSpan Span = TimeSpan.FromMinutes(5);

    public static bool IsRequired(DateTime? lastActivityDate) =>
        !lastActivityDate.HasValue || lastActivityDate.Value <= DateTime.UtcNow - Span;
}
