/*
 * A property value that carries no data: the base value is set to null.
 */
namespace TelnoVik.Talk.Whiteboards.Properties.Values;

public class WhiteboardVoidPropertyValue : WhiteboardSimplePropertyValue<object?>
{
    public WhiteboardVoidPropertyValue()
        : base(null)
    {
    }
}
