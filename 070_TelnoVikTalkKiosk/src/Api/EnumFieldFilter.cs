/*
 * Filters a queryable source by an enum-valued member against a set of allowed values, which can
 * be parsed from comma-separated text. ApplyTo builds a Where lambda that calls ICollection
 * Contains on the captured values array, with the member path as the argument, so a query provider
 * sees one membership test. An empty set leaves the query unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using GrEmit.Utils;

namespace TelnoVik.Talk.Kiosk.Api;

public class EnumFieldFilter<TEnum>(params TEnum[] values) : ISearchRequestProperty
    where TEnum : struct, Enum
{
    public TEnum[] Values { get; } = values;

    public IQueryable<T> ApplyTo<T>(IQueryable<T> inputData, Expression<Func<T, TEnum>> path)
    {
        if (Values.Length == 0)
            return inputData;
        // The array is used as the instance for ICollection<TEnum>.Contains, which arrays
        // implement, and the member path becomes the argument.
        var contains = HackHelpers.GetMethodDefinition<ICollection<TEnum>>(x => x.Contains(default(TEnum)));
        return inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.Call(Values.GetStaticClosure(), contains, path.Body), path.Parameters));
    }

    public static EnumFieldFilter<TEnum>? Parse(string? source)
    {
        // Null, empty or whitespace input gives a null filter rather than a filter with no values.
        return string.IsNullOrWhiteSpace(source) ? null! : new EnumFieldFilter<TEnum>(ParseSource(source));
    }

    private static TEnum[] ParseSource(string source)
    {
        // Names match case-insensitively, and tokens that fail to parse are dropped without error:
        // "A,bogus" with A a member gives just [A].
        return source.Split([','], StringSplitOptions.RemoveEmptyEntries)
                     .Select(x => Enum.TryParse<TEnum>(x, true, out var value) ? (TEnum?)value : default)
                     .Where(x => x.HasValue)
                     .Select(x => x!.Value)
                     .ToArray();
    }
}
