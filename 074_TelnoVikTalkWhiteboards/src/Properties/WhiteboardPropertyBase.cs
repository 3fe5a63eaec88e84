/*
 * Abstract record giving property records a type, name and nonce, whose null! defaults only
 * silence nullable warnings.
 */
namespace TelnoVik.Talk.Whiteboards.Properties;

public abstract record WhiteboardPropertyBase
{
    public string Type { get; init; } = null!;
    public string Name { get; init; } = null!;
    public string Nonce { get; init; } = null!;
}
