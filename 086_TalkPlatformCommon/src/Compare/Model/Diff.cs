/*
 * Empty base type shared by the value, object and collection diff results.
 */
namespace Talk.Platform.Common.Compare.Model;

public abstract class Diff
{
}
