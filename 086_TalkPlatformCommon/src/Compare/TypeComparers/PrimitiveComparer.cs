/*
 * Compares primitive-like values by calling Equals on the before value. Boxed values of different
 * types therefore differ: int 1 against long 1 gives Changed.
 */
using System;

using Talk.Platform.Common.Compare.Model;

namespace Talk.Platform.Common.Compare.TypeComparers;

internal class PrimitiveComparer : TypeComparerBase
{
	public override bool CanCompare(Type typeBefore, Type typeAfter)
		=> IsPrimitive(typeBefore) && IsPrimitive(typeAfter);

	public override Diff Compare(object before, object after, CompareOptions compareOptions, Func<object, object, CompareOptions, Diff> objectComparer)
	{
		if (before != null && !before.Equals(after))
		{
			return new ValueDiff(ValueDiffType.Changed, before, after);
		}

		return null;
	}
}
