/*
 * Pins how drive filters serialise. The fluent DriveFilter builder renders a parenthesised string
 * expression, and that same string appears verbatim as the Filter property in Newtonsoft JSON.
 * DriveFilterEx builds a tree of typed nodes that serialises as nested JSON objects. The tests
 * also check that DriveFilterEx refuses reserved or empty custom field names, and that
 * DriveDocumentValue keeps dates, longs and string lists through a JSON round trip.
 */
using Drive2.ServiceModel;
using Drive2.ServiceModel.ExtendedFilter;
using Newtonsoft.Json;
using Xunit;

namespace Drive2.ServiceModel.Tests;

public class FilterRenderingTests
{
    [Fact]
    public void Filter_renders_to_the_string_dsl()
    {
        var filter = DriveFilter.ByCustomField("title").IgnoreCasePrefix("Rep")
            .And(DriveFilter.ByDepth().MoreOrEqual(2))
            .Or(DriveFilter.ByCustomField("size").Less(10L));

        // The outer parentheses show that And and Or combine left to right, so Or receives the
        // already bracketed And as its left side. The case-insensitive prefix match renders as ~
        // with a trailing *, and the long 10L renders as 10l.
        Assert.Equal("(((title~'Rep'*)And(_depth>=2))Or(size<10l))", filter.ToString());
    }

    [Fact]
    public void Filter_travels_in_json_as_its_string()
    {
        var search = new Search(DocumentPath.Arbitrary("a/b")) { Filter = DriveFilter.ByCustomField("x").Equal("y") };

        Assert.Contains("\"Filter\":\"(x='y')\"", JsonConvert.SerializeObject(search));
    }

    [Fact]
    public void Extended_filter_renders_to_its_json_tree()
    {
        var filter = DriveFilterEx.And(
            DriveFilterEx.ByCustomField("title").Is("rep", FilterStringComparisonOperator.Prefix, caseSensitive: false),
            DriveFilterEx.ByCustomField("tag").Absent());

        // Children keeps the argument order of And, and the Absent node serialises only its type
        // and field name.
        Assert.Equal(
            "{\"Type\":1,\"Children\":[" +
            "{\"Type\":2,\"FieldName\":\"title\",\"Value\":{\"Type\":\"String\",\"Value\":\"rep\"},\"ComparisonOperator\":\"prefix\",\"CaseSensitive\":false}," +
            "{\"Type\":4,\"FieldName\":\"tag\"}]}",
            JsonConvert.SerializeObject(filter));
    }

    [Theory]
    [InlineData("_path")]
    [InlineData("")]
    public void Reserved_or_empty_custom_field_names_are_rejected(string name)
    {
        Assert.ThrowsAny<ArgumentException>(() => DriveFilterEx.ByCustomField(name));
    }

    [Fact]
    public void Document_values_keep_their_type_through_json()
    {
        var fields = new Dictionary<string, DriveDocumentValue>
        {
            ["when"] = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc),
            ["count"] = 5L,
            ["tags"] = new List<string> { "a", "b" },
        };

        var read = JsonConvert.DeserializeObject<Dictionary<string, DriveDocumentValue>>(JsonConvert.SerializeObject(fields))!;

        // Assert.Equal on the boxed values compares type as well as content, so a long read back
        // as another numeric type would fail, and so would a date read back as a string.
        Assert.Equal(fields["when"].Value, read["when"].Value);
        Assert.Equal(5L, read["count"].Value);
        Assert.Equal(new List<string> { "a", "b" }, read["tags"].Value);
    }
}
