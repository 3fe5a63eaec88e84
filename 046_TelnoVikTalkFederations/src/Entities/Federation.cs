/*
 * Holds the stored record of a federation owned by one domain, along with its status, the
 * information about both sides, sync timestamps and soft-removal fields. The public constructor
 * sets DomainId, Key and CreatedDate once, and those setters are private after that. Status and
 * StatusInfo are meant to change together through the status updaters, which also clear ErrorCode.
 */
using Backyard.Data;

using TelnoVik.Talk.Common.Attributes;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.Federations.Entities;

public class Federation : IHasPrimaryKey<string>, IDomainEntity, IRemovableEntity
{
    private static readonly int FederationKeyLength = 23;

    public string Id { get; init; } = string.Empty;

    /// <summary>
    /// MongoDB uses this constructor when reading a document, so DomainId and Key stay null until
    /// the stored fields are filled in.
    /// </summary>
    [UsedAsBsonConstructor]
    internal Federation()
    {
    }

    public Federation(string domainId, string? key = null)
    {
        // An empty string counts the same as null, so passing "" still gets a generated
        // 23-character key.
        Key = string.IsNullOrEmpty(key) ? IdGenerator.Generate(FederationKeyLength) : key;
        DomainId = domainId;
        CreatedDate = DateTime.UtcNow;
    }

    public string DomainId { get; private set; } = null!;

    public string Key { get; private set; } = null!;

    public FederationStatus Status { get; set; }
    /// <summary>
    /// The updaters replace this whole object on every transition instead of editing it, and
    /// FederationMap marks it as required.
    /// </summary>
    public FederationStatusInfo StatusInfo { get; set; } = null!;

    public FederationDomainInfo? Domain { get; set; }

    public FederationDomainInfo? FederationDomain { get; set; }
    public string? FederationDomainAddress { get; set; }
    public bool FederationDomainNeedsCalendarSync { get; set; }

    public DateTime CreatedDate { get; private set; }

    public DateTime? StartedDate { get; set; }


    public bool IsRemoved { get; set; }
    public DateTime? RemovedDate { get; set; }
    public string? RemovedByUserId { get; set; }

    public DateTime? LastFederationSync { get; set; }

    public DateTime? LastFederationSyncUpdate { get; set; }

    public string? ErrorCode { get; set; }
}

public class FederationStatusInfo
{
    public string? ReasonDescription { get; init; }
    public FederationStatusChangeReason? StatusChangeReason { get; init; }
    public bool ChangedByCurrentDomain { get; init; }
    public DateTime UpdatedDate { get; init; } = DateTime.UtcNow;
}

public class FederationDomainInfo
{
    public string? OrganizationName { get; init; }
    public string? Token { get; init; }

    public FederationUsersDataPermissions Permissions { get; init; } = new();
}

public class FederationUsersDataPermissions
{
    public bool Department { get; set; }
    public bool Post { get; set; }
    public bool MobilePhone { get; set; }
}
