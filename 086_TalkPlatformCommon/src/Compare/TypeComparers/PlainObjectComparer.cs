/*
 * Compares two objects that are neither primitive nor collections, property by property, and
 * recurses into each value through objectComparer. Properties declared on interfaces that both
 * objects implement are matched by name first. The remaining public instance properties are then
 * matched by declaring type and name. Unmatched before properties are reported as Deleted and
 * leftover after properties as Added. Properties carrying any attribute listed in
 * compareOptions.NonComparablePropertyAttributes are skipped, so compareOptions must not be null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Talk.Platform.Common.Compare.Model;

namespace Talk.Platform.Common.Compare.TypeComparers;

internal class PlainObjectComparer : TypeComparerBase
{
	public override bool CanCompare(Type typeBefore, Type typeAfter)
		=> IsPlainObject(typeBefore) && IsPlainObject(typeAfter);

	public override Diff Compare(object before, object after, CompareOptions compareOptions, Func<object, object, CompareOptions, Diff> objectComparer)
	{
		var nonComparablePropertyAttributeTypes = compareOptions.NonComparablePropertyAttributes;

		var beforeProperties = SelectComparableProperties(before.GetType(), nonComparablePropertyAttributeTypes);

		var afterProperties = new HashSet<PropertyInfo>(
			SelectComparableProperties(after.GetType(), nonComparablePropertyAttributeTypes),
			PropertyComparer
		);

		List<PropertyDiff> propertyDiffs = [];

		// Interface properties are read through the interface PropertyInfo, which works on both
		// objects because each one implements that interface.
		var commonInterfaceProperties = SelectCommonInterfaceProperties(before, after);
		foreach (var kvp in commonInterfaceProperties)
		{
			var property = kvp.Value;
			if (nonComparablePropertyAttributeTypes.Any(am => Attribute.IsDefined(property, am)))
			{
				continue;
			}

			var beforeValue = property.GetValue(before);
			var afterValue = property.GetValue(after);
			var propertyDiff = objectComparer(beforeValue, afterValue, compareOptions);
			if (propertyDiff != null)
			{
				propertyDiffs.Add(new PropertyDiff(property.Name, propertyDiff));
			}
		}

		foreach (var beforeProperty in beforeProperties)
		{
			// Names already compared through a shared interface are skipped here and in the Added
			// loop below.
			if (commonInterfaceProperties.TryGetValue(beforeProperty.Name, out _))
			{
				continue;
			}

			var beforePropertyValue = beforeProperty.GetValue(before);

			// Remove both confirms the match and leaves afterProperties holding only properties
			// the before type lacks, which the next loop reports as Added.
			if (afterProperties.Remove(beforeProperty))
			{
				// The before PropertyInfo can be used on after because a match means both
				// properties have the same declaring type.
				var afterPropertyValue = beforeProperty.GetValue(after);
				var propertyDiff = objectComparer(beforePropertyValue, afterPropertyValue, compareOptions);
				if (propertyDiff != null)
				{
					propertyDiffs.Add(new PropertyDiff(beforeProperty.Name, propertyDiff));
				}

				continue;
			}

			var propertyValueDiff = new ValueDiff(ValueDiffType.Deleted, beforePropertyValue, null);
			var propertyDiffEntry = new PropertyDiff(beforeProperty.Name, propertyValueDiff);
			propertyDiffs.Add(propertyDiffEntry);
		}

		foreach (var afterProperty in afterProperties)
		{
			if (commonInterfaceProperties.TryGetValue(afterProperty.Name, out _))
			{
				continue;
			}

			var afterPropertyValue = afterProperty.GetValue(after);
			var propertyValueDiff = new ValueDiff(ValueDiffType.Added, null, afterPropertyValue);
			var propertyDiffEntry = new PropertyDiff(afterProperty.Name, propertyValueDiff);
			propertyDiffs.Add(propertyDiffEntry);
		}

		// Different runtime types produce an ObjectDiff even when no property differs.
		return propertyDiffs.Count > 0 || before.GetType() != after.GetType()
			? new ObjectDiff(before.GetType(), after.GetType(), propertyDiffs)
			: null;
	}

	private Dictionary<string, PropertyInfo> SelectCommonInterfaceProperties(object before, object after)
	{
		var beforeType = before.GetType().GetInterfaces();
		var afterType = after.GetType().GetInterfaces();
		var interfaces = beforeType.Intersect(afterType);

		// When two shared interfaces declare a property with the same name, the first one found
		// is used.
		return interfaces
			.SelectMany(t => t.GetProperties())
			.GroupBy(pi => pi.Name)
			.ToDictionary(g => g.Key, g => g.First());
	}

	private IReadOnlyList<PropertyInfo> SelectComparableProperties(Type type, Type[] nonComparablePropertyAttributes)
		=> type
			.GetProperties()
			.Where(property => !property.GetMethod.IsStatic)
			.Where(property => nonComparablePropertyAttributes.All(attributeType => !Attribute.IsDefined(property, attributeType)))
			.ToArray();

	private static readonly PropertyInfoEqualityComparer PropertyComparer = new();

	/// <summary>
	/// Properties match only when they have the same declaring type and the same name. A property
	/// inherited from a shared base class therefore matches. Two unrelated classes do not: before A
	/// {Id} and after B {Id}, with no shared interface declaring Id, yield Id as Deleted and Id as
	/// Added.
	/// </summary>
	private class PropertyInfoEqualityComparer : IEqualityComparer<PropertyInfo>
	{
		public bool Equals(PropertyInfo? x, PropertyInfo? y)
			=> (x?.DeclaringType == y?.DeclaringType) && (x?.Name == y?.Name);

		/// <summary>
		/// Hashing by name alone stays consistent with Equals, since equal properties always share
		/// a name.
		/// </summary>
		public int GetHashCode(PropertyInfo? obj) => obj!.Name.GetHashCode();
	}
}
