/*
 * Group property with only the base type, name and nonce.
 */
namespace TelnoVik.Talk.Whiteboards.Properties;

public record WhiteboardGroupProperty : WhiteboardPropertyBase
{
}
