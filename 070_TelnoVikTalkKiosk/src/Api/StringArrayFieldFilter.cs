/*
 * Filters a queryable source by a nullable string member against a list of allowed values, parsed
 * from comma-separated text. In that text the token "null" matches a missing value and "notnull"
 * asks for any non-null value. ApplyTo chooses the expression shape from the values: plain
 * equality for one string, Contains on the captured array for several, and an OR with a test for
 * null when null is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using GrEmit.Utils;

namespace TelnoVik.Talk.Kiosk.Api;

public class StringArrayFieldFilter(params string[] values) : ISearchRequestProperty
{
    public bool NotNull { get; init; }

    public string?[] Values { get; } = values;

    public IQueryable<T> ApplyTo<T>(IQueryable<T> inputData, Expression<Func<T, string?>> path)
    {
        // In notnull mode the listed strings play no part in matching.
        if (NotNull)
        {
            // Asking for both notnull and null lets every row through, so no condition is added.
            if (Values.Contains(null))
                return inputData;
            return inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.NotEqual(path.Body, Expression.Constant(null)), path.Parameters));
        }

        if (Values.Length == 0)
            return inputData;

        var notNull = Values.Where(x => x != null).Select(x => x!).ToArray();
        var contains = HackHelpers.GetMethodDefinition<ICollection<string>>(x => x.Contains(null!));
        if (!Values.Contains(null))
        {
            // Example: ["a"] gives x == "a", and ["a","b"] gives a Contains call on the captured
            // array.
            return notNull.Length switch
                   {
                       1 => inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.Equal(path.Body, notNull.Single().GetStaticClosure()), path.Parameters)),
                       _ => inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.Call(notNull.GetStaticClosure(), contains, path.Body), path.Parameters))
                   };
        }

        // Null is among the values here: ["null"] alone gives x == null, and ["null","a"] gives x
        // == null || Contains.
        return notNull.Length switch
               {
                   0 => inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.Equal(path.Body, Expression.Constant(null)), path.Parameters)),
                   _ => inputData.Where(Expression.Lambda<Func<T, bool>>(Expression.OrElse(Expression.Equal(path.Body, Expression.Constant(null)), Expression.Call(notNull.GetStaticClosure(), contains, path.Body)), path.Parameters))
               };
    }

    public static StringArrayFieldFilter? Parse(string? source)
    {
        // Blank or null text gives a null filter.
        if (string.IsNullOrWhiteSpace(source))
            return null;
        return new StringArrayFieldFilter(ParseSource(source, out var notNull)) {NotNull = notNull};
    }

    private static string?[] ParseSource(string arg, out bool notNull)
    {
        // Escaped backslashes and commas are swapped for random GUID placeholders before
        // splitting, then restored. "\\" is handled first, so in "a\\,b" the comma still splits,
        // giving "a\" and "b", while "a\,b" stays the single value "a,b".
        var guid = Guid.NewGuid().ToString();
        var comma = Guid.NewGuid().ToString();
        var values = arg.Replace(@"\\", guid).Replace(@"\,", comma).Split([','], StringSplitOptions.RemoveEmptyEntries);
        // The tokens are matched case-sensitively, so "NULL" or "NotNull" count as literal
        // strings.
        notNull = values.Contains("notnull");
        // The anonymous wrapper lets a real null entry survive the filter that drops "notnull"
        // tokens.
        return values.Select(x => x switch
                            {
                                "null"    => new { str = (string?)null },
                                "notnull" => null,
                                _         => new { str = (string?)x.Replace(guid, @"\").Replace(comma, ",") }
                            })
                     .Where(x => x != null)
                     .Select(x => x!.str)
                     .ToArray();
    }
}
