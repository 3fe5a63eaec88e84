/*
 * Tests that ReflectionRequestBuilder reads each property's attribute to decide where its value
 * goes: a path placeholder, the query string, a header, or a JSON body built by the shared body
 * filler. It also checks that a null path value and more than one Body property are rejected.
 */
using System;
using System.Text;
using Portal.Client.Base.Attributes;
using Portal.Client.Base.Helpers;

namespace PortalClientBase.Tests;

public class ReflectionRequestBuilderTests
{
    private class RenameRequest
    {
        [Path(Name = "id")] public Guid UserId { get; set; }
        [Query(Name = "dry-run")] public bool DryRun { get; set; }
        /// <summary>
        /// The prefix is joined to the value with a space, giving Bearer t0k.
        /// </summary>
        [Header("Authorization", Prefix = "Bearer")] public string Token { get; set; }
        /// <summary>
        /// Left null in the test, so no header of this name is expected in the request.
        /// </summary>
        [Header("X-Absent")] public string Absent { get; set; }
        /// <summary>
        /// BodyField properties are gathered into one JSON object in declaration order, so Name
        /// comes before Age.
        /// </summary>
        [BodyField] public string Name { get; set; }
        [BodyField] public int Age { get; set; }
    }

    private class TwoBodiesRequest
    {
        [Body] public string First { get; set; }
        [Body] public string Second { get; set; }
    }

    private static readonly ReflectionRequestBuilder Builder = new(new RequestBodyFiller(JsonContentSerializer.Instance));

    [Fact]
    public void Puts_path_query_header_and_body_fields_where_their_attributes_say()
    {
        var id = Guid.NewGuid();

        var request = Builder.BuildRequest("POST", "users/{id}/rename",
            new RenameRequest { UserId = id, DryRun = true, Token = "t0k", Name = "Ann", Age = 7 });

        Assert.Equal($"users/{id}/rename?dry-run=true", request.Url.OriginalString);
        Assert.Equal("Bearer t0k", request.Headers["Authorization"]);
        Assert.Null(request.Headers["X-Absent"]);
        Assert.Equal("{\"Name\":\"Ann\",\"Age\":7}", Encoding.UTF8.GetString(request.Content.Buffer, request.Content.Offset, request.Content.Length));
    }

    [Fact]
    public void Rejects_a_null_path_value_and_a_second_body()
    {
        // Without a Name, the placeholder matches the property name Value. Its null value must
        // throw rather than produce a URL.
        Assert.Throws<ArgumentNullException>(() => Builder.BuildRequest("GET", "keys/{Value}", new NullPathRequest()));
        Assert.Throws<ArgumentException>(() => Builder.BuildRequest("POST", "x", new TwoBodiesRequest { First = "a", Second = "b" }));
    }

    private class NullPathRequest
    {
        [Path] public string Value { get; set; }
    }
}
