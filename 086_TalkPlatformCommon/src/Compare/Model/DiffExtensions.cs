using System.Collections.Generic;
using System.Linq;

namespace Talk.Platform.Common.Compare.Model;

public static class DiffExtensions
{
	/// <summary>
	/// Names of the top-level properties that differ; empty when the diff is not an object diff.
	/// </summary>
	public static IReadOnlyList<string> GetChangedProperties(this Diff diff)
	{
		return diff is ObjectDiff objectDiff ? objectDiff.Properties.Select(p => p.Name).ToList() : [];
	}
}
