/*
 * Leaf diff holding the kind of change and the before and after values, either of which may be
 * null.
 */
namespace Talk.Platform.Common.Compare.Model;

public class ValueDiff(ValueDiffType diffType, object? before, object? after) : Diff
{
	public ValueDiffType DiffType { get; } = diffType;

	public object? Before { get; } = before;

	public object? After { get; } = after;
}
