/*
 * Compares two sequences position by position. Items at shared indexes go back through the
 * supplied objectComparer, and extra items at the tail become Deleted or Added value diffs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Talk.Platform.Common.Compare.Model;

namespace Talk.Platform.Common.Compare.TypeComparers;

internal class CollectionComparer : TypeComparerBase
{
	public override bool CanCompare(Type typeBefore, Type typeAfter)
		=> IsCollection(typeBefore) && IsCollection(typeAfter);

	public override Diff Compare(object before, object after, CompareOptions compareOptions, Func<object, object, CompareOptions, Diff> objectComparer)
	{
		var beforeList = ToList(before);
		var afterList = ToList(after);

		List<CollectionItemDiff> itemDiffs = [];

		var minCount = Math.Min(beforeList.Count, afterList.Count);
		for (int i = 0; i < minCount; i++)
		{
			var itemDiff = objectComparer(beforeList[i], afterList[i], compareOptions);
			if (itemDiff != null)
			{
				itemDiffs.Add(new CollectionItemDiff(i, itemDiff));
			}
		}

		// Only one of these branches can apply. For example, before [a, b, c] and after [a, x]
		// compares indexes 0 and 1, then adds index 2 as Deleted.
		if (beforeList.Count > minCount)
		{
			for (int i = minCount; i < beforeList.Count; i++)
			{
				itemDiffs.Add(new CollectionItemDiff(i, new ValueDiff(ValueDiffType.Deleted, beforeList[i], null)));
			}
		}
		else if (afterList.Count > minCount)
		{
			for (int i = minCount; i < afterList.Count; i++)
			{
				itemDiffs.Add(new CollectionItemDiff(i, new ValueDiff(ValueDiffType.Added, null, afterList[i])));
			}
		}

		// Null means the collections are equal, so callers can leave them out of their results.
		return itemDiffs.Count > 0 ? new CollectionDiff(itemDiffs) : null;
	}

	/// <summary>
	/// Copies any IEnumerable into a list of objects so items can be read by index.
	/// </summary>
	private List<object> ToList(object before)
		=> ((IEnumerable)before).Cast<object>().ToList();
}
