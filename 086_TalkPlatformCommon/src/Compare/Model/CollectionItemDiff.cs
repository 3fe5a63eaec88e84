/*
 * Pairs a collection index with the Diff found at that position.
 */
namespace Talk.Platform.Common.Compare.Model;

public class CollectionItemDiff(int index, Diff diff)
{
	public int Index { get; } = index;

	public Diff Diff { get; } = diff;
}
