/*
 * Diff for a collection, holding one entry per differing index.
 */
using System.Collections.Generic;

namespace Talk.Platform.Common.Compare.Model;

public class CollectionDiff(IReadOnlyList<CollectionItemDiff> items) : Diff
{
	public IReadOnlyList<CollectionItemDiff> Items { get; } = items;
}
