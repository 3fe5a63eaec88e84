/*
 * Filters a queryable source by a string member using exact equality or substring containment. The
 * operator and value are written as "operator:value" text. The implicit conversion from string
 * parses that text, ApplyTo turns the pair into a Where lambda, and ToString writes it back with
 * the same escaping.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using GrEmit.Utils;

namespace TelnoVik.Talk.Kiosk.Api;

public class StringFieldFilter : ISearchRequestProperty
{
    private ComparisonStringValue Value { get; }

    public StringFieldFilter(ComparisonStringOperator @operator, string value)
        : this(new ComparisonStringValue(@operator, value))
    {
    }

    /// <summary>
    /// A bare value means an Equal comparison.
    /// </summary>
    public StringFieldFilter(string value)
        : this(ComparisonStringOperator.Equal, value)
    {
    }

    private StringFieldFilter(ComparisonStringValue value)
    {
        Value = value;
    }

    public IQueryable<T> ApplyTo<T>(IQueryable<T> inputData, Expression<Func<T, string>> path)
    {
        switch (Value.Operator)
        {
            case ComparisonStringOperator.Equal:
                return inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.Equal(path.Body, Value.Value.GetStaticClosure()), path.Parameters));
            case ComparisonStringOperator.Contains:
                // Calls string.Contains on the member, with the captured value as the argument.
                return inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.Call(path.Body, HackHelpers.GetMethodDefinition<string>(y => y.Contains(null!)), Value.Value.GetStaticClosure()), path.Parameters));
            default:
                // Only Equal and Contains have an expression; any other operator throws here.
                throw new ArgumentOutOfRangeException();
        }
    }

    public override string ToString()
    {
        return $"{Value.Operator}:{Escape(Value.Value)}";
    }

    /// <summary>
    /// A null string converts to a null filter.
    /// </summary>
    public static implicit operator StringFieldFilter?(string? source)
    {
        return source != null ? new StringFieldFilter(Parse(source)) : null;
    }

    private static ComparisonStringValue Parse(string arg)
    {
        var guid = Guid.NewGuid().ToString();
        var colon = Guid.NewGuid().ToString();
        // Uses the same placeholder scheme as comma lists, for "\\" and "\:": "contains:a\:b"
        // splits into "contains" and "a{placeholder}b", then gives Contains with "a:b".
        var values = arg.Replace(@"\\", guid).Replace(@"\:", colon).Split([':'], StringSplitOptions.RemoveEmptyEntries);
        // If the text does not split into exactly two parts, or its prefix is no operator name,
        // the whole original input becomes an Equal value; "x:y:z" and "foo:bar" both fall back
        // this way.
        if (values.Length != 2 || !Enum.TryParse<ComparisonStringOperator>(values[0], true, out var op))
        {
            op = ComparisonStringOperator.Equal;
            var tempValue = arg;
            return new ComparisonStringValue(op, tempValue.Replace(guid, @"\").Replace(colon, ":") == "null" ? "" : tempValue.Replace(guid, @"\").Replace(colon, ":"));
        }

        var value = values[1];
        value = value.Replace(guid, @"\").Replace(colon, ":");
        // The literal "null" becomes an empty string, mirroring Escape, which writes empty as
        // "null".
        return new ComparisonStringValue(op, value == "null" ? "" : value);
    }

    private static string Escape(string? arg)
    {
        // Backslashes are doubled before colons are escaped, so Parse reverses the order: Contains
        // with "a:b" prints as "Contains:a\:b".
        return string.IsNullOrEmpty(arg) ? "null" : arg.Replace(@"\", @"\\").Replace(":", @"\:");
    }
}
