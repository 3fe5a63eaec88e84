namespace TelnoVik.Talk.Resources;

/// <summary>
/// A resource open in a room, with whatever extra state its type reports.
/// </summary>
public record ResourceRef
{
    public string DomainId { get; init; }
    public string? RoomName { get; init; }
    public string ResourceKey { get; init; }
    public string ResourceTitle { get; init; }
    public Dictionary<string, object>? ResourceAdditionalProps { get; init; }
}
