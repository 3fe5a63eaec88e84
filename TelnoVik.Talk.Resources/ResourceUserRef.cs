namespace TelnoVik.Talk.Resources;

/// <summary>
/// The user stored on a resource as its creator, modifier or remover.
/// </summary>
public record ResourceUserRef
{
    public string Id { get; init; }
    public string? Email { get; init; }
    public string? Firstname { get; init; }
    public string? Surname { get; init; }
    public bool Disabled { get; init; }
    public bool Removed { get; init; }
}
