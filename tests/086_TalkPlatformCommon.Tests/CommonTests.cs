/*
 * Tests for the common helpers: the object comparer and its exclusions, compare expressions, phone
 * normalising, value protection, HTML sanitizing and masking of e-mails and logins. Each test
 * builds its input inline and checks one exact result.
 */
using Talk.Platform.Common.Compare;
using Talk.Platform.Common.Compare.Model;
using Talk.Platform.Common.Configuration;
using Talk.Platform.Common.Data.Sanitize;
using Talk.Platform.Common.Encryption;
using Talk.Platform.Common.Extensions;

namespace Talk.Platform.Common.Tests;

public class CommonTests
{
    private class Host
    {
        public string Name { get; set; }
        public int Tasks { get; set; }
        /// <summary>
        /// Excluded from comparison, so the change from MinValue to MaxValue does not appear in the
        /// diff.
        /// </summary>
        [NonComparableProperty]
        public DateTime Seen { get; set; }
        public List<string> Tags { get; set; } = [];
    }

    [Fact]
    public void Comparer_reports_changed_properties_only()
    {
        var before = new Host { Name = "h1", Tasks = 1, Seen = DateTime.MinValue, Tags = ["a"] };
        var after = new Host { Name = "h1", Tasks = 2, Seen = DateTime.MaxValue, Tags = ["a", "b"] };

        var diff = new ObjectComparer().Compare(before, after);

        Assert.Equal(["Tasks", "Tags"], diff.GetChangedProperties());
        // Comparing an object with itself yields null rather than an empty diff.
        Assert.Null(new ObjectComparer().Compare(before, before));
    }

    private interface INamed { string Name { get; } }
    private interface ITitled { string Name { get; } }
    private class Card : INamed, ITitled { public string Name { get; set; } }

    [Fact]
    public void Comparer_handles_two_interfaces_with_the_same_property_name()
    {
        var diff = new ObjectComparer().Compare(new Card { Name = "a" }, new Card { Name = "b" });

        // The property declared by both interfaces is reported once.
        Assert.Equal(["Name"], diff.GetChangedProperties());
    }

    private readonly record struct Id(int Value) : IComparable<Id>
    {
        public int CompareTo(Id other) => Value.CompareTo(other.Value);
    }

    private class Row { public Id? Key { get; set; } }

    [Fact]
    public void Compare_expression_works_for_nullable_comparable_member()
    {
        var param = System.Linq.Expressions.Expression.Parameter(typeof(Row));
        // With the flag set to true the expression tests Key greater than 5: 7 passes and 3 fails.
        var body = Talk.Platform.Common.Helpers.ExpressionHelper.BuildCompareExpression<Row, Id?>(
            System.Linq.Expressions.Expression.Lambda<Func<Row, Id?>>(System.Linq.Expressions.Expression.Property(param, "Key"), param), new Id(5), true);
        var greater = System.Linq.Expressions.Expression.Lambda<Func<Row, bool>>(body, param).Compile();

        Assert.True(greater(new Row { Key = new Id(7) }));
        Assert.False(greater(new Row { Key = new Id(3) }));
    }

    [Theory]
    [InlineData("8123", "8123")]
    [InlineData("8 (812) 123-45-67", "+78121234567")]
    [InlineData("812 123-45-67", "+78121234567")]
    public void Phone_number_starting_with_8_is_made_international_only_by_its_length(string phone, string expected)
    {
        Assert.Equal(expected, PhoneNumber.Normailze(phone));
    }

    private record PageToken(string LastId, int Skip);

    [Fact]
    public void Page_token_survives_protection_and_a_foreign_key_reads_nothing()
    {
        var service = new EncryptionService(new SecretConfiguration { SecretKey = Convert.ToBase64String(new byte[16]) });
        var token = new PageToken("abc", 20);

        // The protected text must not show the plain "abc". It round-trips to an equal record, and
        // unprotecting yields null under another key or for text that is not a token.
        var text = service.ProtectValue(token);

        Assert.DoesNotContain("abc", text);
        Assert.Equal(token, service.UnprotectValue<PageToken>(text));
        Assert.Null(new EncryptionService(new SecretConfiguration { SecretKey = Convert.ToBase64String(Enumerable.Repeat((byte)7, 16).ToArray()) }).UnprotectValue<PageToken>(text));
        Assert.Null(service.UnprotectValue<PageToken>("not-a-token"));
    }

    [Fact]
    public void Plain_text_sanitizing_drops_markup_and_style_content()
    {
        // Plain-text mode drops the tags and also the contents of style.
        var result = TalkHtmlSanitizer.Init(TalkHtmlSanitizeMode.PlainText).Sanitize("<b>Hello</b><style>b { color: red }</style>");

        Assert.Equal("Hello", result);
    }

    [Fact]
    public void Html_sanitizing_keeps_allowed_tags_and_links_to_allowed_domains()
    {
        var sanitizer = TalkHtmlSanitizer.Init(TalkHtmlSanitizeMode.KeepBaseHtml, ["talk.io"], ["b", "a"]);

        // The onclick attribute is stripped. The link to an allowed domain is kept, and the tag
        // not in the allowed list (i) loses its markup but keeps its text.
        var result = sanitizer.Sanitize("<b onclick=\"x()\">Hi</b> <a href=\"https://talk.io/r\">room</a> <i>x</i>");

        Assert.Equal("<b>Hi</b> <a href=\"https://talk.io/r\">room</a> x", result);
    }

    [Theory]
    [InlineData("<a href=\"https://other.org/?q=a&lt;b\">see <u>it</u></a>", "see it <span>https:</span><span>//</span><span>other</span><span>.org</span>/?q=a&lt;b")]
    [InlineData("<a href=\"https://talk.io/f/report.pdf\">report.pdf</a>", "<a href=\"https://talk.io/f/report.pdf\"><span>report</span><span>.pdf</span></a>")]
    public void Html_sanitizing_breaks_up_link_text_only(string input, string expected)
    {
        Assert.Equal(expected, TalkHtmlSanitizer.Init(TalkHtmlSanitizeMode.KeepBaseHtml, ["talk.io"], ["b"]).Sanitize(input));
    }

    [Theory]
    [InlineData("john.smith@mail.example", "j********h@mail.example")]
    [InlineData("ab@x.example", "ab@x.example")]
    [InlineData(null, null)]
    public void Email_is_masked_between_first_and_last_local_characters(string email, string expected)
    {
        Assert.Equal(expected, email.MaskEmail());
    }

    [Theory]
    [InlineData("a", "a***********")]
    [InlineData("abc", "ab********bc")]
    public void Login_keeps_only_its_edges(string login, string expected)
    {
        Assert.Equal(expected, login.MaskLogin());
    }
}
