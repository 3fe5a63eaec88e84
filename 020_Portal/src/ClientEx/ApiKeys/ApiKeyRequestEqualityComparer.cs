/*
 * Compares ResolveKeyRequestV2 instances by value: the ApiKey must be equal, and Attributes and
 * Claims must each match element by element with ordinal comparison. Two null arrays match each
 * other, but a null array never matches a non-null one.
 */
using System.Runtime.CompilerServices;
using Portal.ApiKeys;

namespace Portal.ClientEx.ApiKeys;

internal class ApiKeyRequestEqualityComparer : IEqualityComparer<ResolveKeyRequestV2>
{
	public bool Equals(ResolveKeyRequestV2 x, ResolveKeyRequestV2 y)
	{
		if (ReferenceEquals(x, y))
			return true;
		if (x == null || y == null)
			return false;
		if (x.ApiKey != y.ApiKey)
			return false;
		if (!ArraysSequenceEquals(x.Attributes, y.Attributes))
			return false;
		if (!ArraysSequenceEquals(x.Claims, y.Claims))
			return false;

		return true;
	}

	public int GetHashCode(ResolveKeyRequestV2 obj)
	{
		// Claims and Attributes get different weights, and a null array adds 0. Each array hash
		// multiplies one factor per element, so a reordered array hashes the same but compares
		// unequal, which the hashing contract allows.
		return 17 + 23 * obj.ApiKey.GetHashCode()
			+ 29 * GetArrayHashCode(obj.Claims)
			+ 31 * GetArrayHashCode(obj.Attributes);
	}

	private bool ArraysSequenceEquals(string[]? x, string[]? y)
	{
		if (x == y)
			return true;
		if (x == null || y == null)
			return false;
		if (x.Length != y.Length)
			return false;

		for (var i = 0; i < x.Length; i++)
		{
			if (!string.Equals(x[i], y[i], StringComparison.Ordinal))
				return false;
		}

		return true;
	}

	private int GetArrayHashCode(string[]? array)
	{
		if (array == null)
			return 0;
		var hash = 17;
		foreach (var item in array)
		{
			hash *= 33 + item.GetHashCode();
		}

		return hash;
	}
}
