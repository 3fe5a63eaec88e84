/*
 * Mutable string property bag; the private constructor and internal Create keep creation inside
 * this assembly, through ThrottlingBuilder.
 */
namespace TelnoVik.Talk.Throttling;

public class ThrottlingDefinition
{
    public Dictionary<string, string> Properties { get; private set; }

    internal static ThrottlingDefinition Create()
    {
        return new ThrottlingDefinition();
    }

    private ThrottlingDefinition()
    {
        Properties = new Dictionary<string, string>();
    }
}
