/*
 * A stored request from one user to access one resource within a domain, with the time it was
 * created.
 */
using Backyard.Data;

namespace TelnoVik.Talk.Resources.Access;

public record ResourceAccessRequest : IHasPrimaryKey<string>
{
    public string Id { get; init; } = string.Empty;

    public string DomainId { get; init; } = string.Empty;

    /// <summary>
    /// Set to a new GUID string by TryAddAccessRequest and used by GetAccessRequest to find the
    /// request; Id is the separate primary key.
    /// </summary>
    public string RequestId { get; init; } = string.Empty;

    public string ResourceKey { get; init; } = string.Empty;

    public string RequesterUserId { get; init; } = string.Empty;

    public ResourceType ResourceType { get; init; }

    public DateTime CreatedDate { get; init; }
}
