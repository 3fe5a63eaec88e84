using Backyard.Data;

namespace TelnoVik.Talk.Rooms.Entities;

/// <summary>
/// A conference room of a domain, known by its name; a stream room broadcasts to viewers.
/// </summary>
public record Room : IHasPrimaryKey<string>
{
    public string Id { get; init; } = string.Empty;
    public string DomainId { get; init; } = string.Empty;
    public string Name { get; init; } = string.Empty;
    public bool IsStream { get; init; }
}
