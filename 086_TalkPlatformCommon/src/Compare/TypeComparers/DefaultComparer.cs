/*
 * Fallback comparer that accepts any pair of types. It reports Changed unless both values are null
 * and does not check whether the values are equal.
 */
using System;

using Talk.Platform.Common.Compare.Model;

namespace Talk.Platform.Common.Compare.TypeComparers;

internal class DefaultComparer : TypeComparerBase
{
	public override bool CanCompare(Type typeBefore, Type typeAfter) => true;

	public override Diff Compare(object before, object after, CompareOptions compareOptions, Func<object, object, CompareOptions, Diff> objectComparer)
	{
		if (before == null && after == null)
		{
			return null;
		}

		return new ValueDiff(ValueDiffType.Changed, before, after);
	}
}
