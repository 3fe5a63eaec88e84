/*
 * Base for type comparers: each one says whether it handles a pair of types and compares values,
 * recursing through the supplied delegate. The three type tests exclude each other: primitive is
 * checked first, then collection (any IEnumerable), then plain object. A null type passes none of
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Talk.Platform.Common.Compare.Model;

namespace Talk.Platform.Common.Compare.TypeComparers;

internal abstract class TypeComparerBase
{
	public abstract bool CanCompare(Type typeBefore, Type typeAfter);

	public abstract Diff Compare(object before, object after, CompareOptions compareOptions, Func<object, object, CompareOptions, Diff> objectComparer);

	protected bool IsPrimitive(Type type)
	{
		if (type == null)
		{
			return false;
		}

		// Nullable<T> is judged by T, so int? counts as primitive.
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
		{
			type = type.GetGenericArguments().First();
		}

		return type.IsPrimitive || type.IsEnum || KnownPrimitiveTypes.Contains(type);
	}

	protected bool IsPlainObject(Type type)
		=> type != null && !IsPrimitive(type) && !IsCollection(type);

	protected bool IsCollection(Type type)
		=> type != null && !IsPrimitive(type) && typeof(IEnumerable).IsAssignableFrom(type);

	/// <summary>
	/// string is listed here so it is treated as a primitive rather than as a collection of chars.
	/// </summary>
	private static readonly HashSet<Type> KnownPrimitiveTypes =
	[
		typeof(decimal),
		typeof(string),
		typeof(Guid),
		typeof(DateTime),
		typeof(TimeSpan),
	];
}
