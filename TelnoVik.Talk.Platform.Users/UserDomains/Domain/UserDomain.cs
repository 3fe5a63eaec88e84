using Backyard.Data;
using TelnoVik.Talk.Platform.Billing.Tariffs.Domain;

namespace TelnoVik.Talk.Platform.UserDomains.Domain;

/// <summary>
/// A workspace: its addresses, products and features.
/// </summary>
public class UserDomain : IHasPrimaryKey<string>
{
    public string Id { get; set; } = null!;
    public string Title { get; set; } = null!;
    /// <summary>
    /// Host names the domain answers on, lower-cased, the public one first.
    /// </summary>
    public List<string> Addresses { get; set; } = [];
    public List<string> ProductIds { get; set; } = [];
    public DomainFeatures Features { get; set; } = new();
    /// <summary>
    /// The domain's paid tariffs, one per product.
    /// </summary>
    public List<Tariff> Tariffs { get; set; } = [];
    public bool IsRootDomain { get; set; }
    public bool IsKonturDomain { get; set; }
    public bool IsRemoved { get; set; }

    public IEnumerable<string> GetProductIds() => ProductIds;

    public string ToUserFriendlyName() => $"«{Title}» ({Addresses.FirstOrDefault() ?? Id})";
}

public class DomainAddress
{
    public string Url { get; init; } = null!;

    public string GetPublicAddress() => Url;
}

public class KioskNotificationUnit
{
    public string? UserKey { get; set; }
    public string? Email { get; set; }
}
