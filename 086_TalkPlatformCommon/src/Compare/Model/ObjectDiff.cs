/*
 * Diff for two objects: both runtime types plus the differing properties. The list may be empty
 * when only the types differ.
 */
using System;
using System.Collections.Generic;

namespace Talk.Platform.Common.Compare.Model;

public class ObjectDiff(Type beforeType, Type afterType, IReadOnlyList<PropertyDiff> properties) : Diff
{
	public Type BeforeType { get; } = beforeType;

	public Type AfterType { get; } = afterType;

	public IReadOnlyList<PropertyDiff> Properties { get; } = properties;
}
