/*
 * Abstract base that lets array and object values nest one another.
 */
namespace TelnoVik.Talk.Whiteboards.Properties.Values;

public abstract class WhiteboardPropertyValueBase
{
}
