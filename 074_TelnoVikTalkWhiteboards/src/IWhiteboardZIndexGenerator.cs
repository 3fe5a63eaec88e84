using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards;

/// <summary>
/// Produces a z-index value, as a string, for the board identified by the key.
/// </summary>
public interface IWhiteboardZIndexGenerator
{
    string Generate(WhiteboardKey whiteboardKey);
}
