/*
 * Exercises the Kontur filter parser. A list of parenthesised conditions joined by a logical
 * operator parses into a LogicalFilter whose comparisons keep typed values, and that filter can be
 * written back and parsed again. With SupportBracesAndEscapedQuotes the grammar accepts unquoted
 * values that start with a wildcard. The default parser rejects unbalanced parentheses, mixed
 * and/or without grouping, and such unquoted values, and FilterRestrictions can deny an operator.
 */
using System;
using System.Linq;
using Kontur.Rest.Filter;

namespace KonturRestFilter.Tests;

public class FilterParserTests
{
    [Fact]
    public void Parses_list_of_typed_comparisons_and_writes_it_back()
    {
        var parser = new FilterParser(filterOptions: FilterOptions.SupportBracesAndEscapedQuotes);

        // 18 parses as an int and 5l as a long, and the quoted value keeps its parentheses because
        // they sit inside quotes.
        var filter = (LogicalFilter)parser.Parse("(age >= 18) and (name ~ *'Iv(a)n'*) and (id = 5l) and (exist email)");

        Assert.Equal(LogicalOperator.And, filter.Operator);
        var comparisons = filter.EnumerateComparisonFilters().ToList();
        Assert.Equal((ComparisonOperator.MoreOrEqual, (object)18), (comparisons[0].Operator, comparisons[0].Field.Value));
        Assert.Equal((ComparisonOperator.Contains, (object)"Iv(a)n"), (comparisons[1].Operator, comparisons[1].Field.Value));
        Assert.Equal(5L, comparisons[2].Field.Value);
        Assert.Equal("email", filter.EnumeratePresenceConditionFilters().Single().Field.Name);

        // Writing the filter in Normal mode and parsing it again must give the same values in the
        // same order.
        var again = (LogicalFilter)parser.Parse(filter.SerializeToString(FilterFieldFormatMode.Normal));
        Assert.Equal(comparisons.Select(c => c.Field.Value), again.EnumerateComparisonFilters().Select(c => c.Field.Value));
    }

    [Theory]
    [InlineData("(name ~ *Ivan*)", ComparisonOperator.Contains, "Ivan")]
    [InlineData("(name = *Ivan)", ComparisonOperator.Equal, "*Ivan")]
    public void Extended_grammar_parses_unquoted_value_with_leading_wildcard(string input, ComparisonOperator expectedOperator, string expectedValue)
    {
        var parser = new FilterParser(filterOptions: FilterOptions.SupportBracesAndEscapedQuotes);

        var comparison = parser.Parse(input).EnumerateComparisonFilters().Single();

        // With a leading * the Contains operator strips the wildcards from the value, while Equal
        // keeps the * as part of the value.
        Assert.Equal((expectedOperator, (object)expectedValue), (comparison.Operator, comparison.Field.Value));
    }

    [Theory]
    [InlineData("(a = 1")]
    [InlineData("(a = 1) and (b = 2) or (c = 3)")]
    [InlineData("(a ~ *x)")]
    public void Rejects_malformed_filter(string input)
    {
        Assert.ThrowsAny<Exception>(() => new FilterParser().Parse(input));
        Assert.False(new FilterParser().TryParse(input, out _));
    }

    [Fact]
    public void Restrictions_remove_operators_from_grammar()
    {
        Assert.Throws<FormatException>(() => new FilterParser(FilterRestrictions.DenyOr).Parse("(a = 1) or (b = 2)"));
    }
}
