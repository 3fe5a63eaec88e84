/*
 * Tests how the error model renders. ErrorResponse.ToString gives the status and the top error's
 * code, target and message. The debug form walks nested details and inner errors, indenting two
 * more spaces per level. A missing code or message falls back to Unknown and a default message.
 */
using Kontur.Api.Client.Errors;

namespace Kontur.Api.Client.Errors.Tests;

public class ErrorRenderingTests
{
    /// <summary>
    /// One shared tree covering a detail with its own detail, a chain of two inner errors and a
    /// context entry. The context entry does not appear in either expected rendering.
    /// </summary>
    private static readonly Error Tree = new()
    {
        Code = "BadRequest", Target = "body", Message = "Invalid request",
        Details = [new Error { Code = "Required", Target = "name", Message = "Name missing", Details = [new Error { Message = "deep" }] }],
        InnerError = new Error { Code = "Parse", Message = "Bad token", InnerError = new Error { Code = "Io" } },
        Context = new Dictionary<string, object> { ["hidden"] = 1 },
    };

    [Fact]
    public void Response_renders_status_and_error_header()
    {
        var response = new ErrorResponse { StatusCode = 400, Error = Tree };

        // Without debug only the header line is rendered, so details and inner errors are left
        // out.
        Assert.Equal("StatusCode: 400, Error: [BadRequest, Target: body] Invalid request", response.ToString());
    }

    [Fact]
    public void Debug_rendering_walks_details_and_inner_errors()
    {
        var expected = string.Join(Environment.NewLine,
            "[BadRequest, Target: body] Invalid request",
            "  Details:",
            "    [Required, Target: name] Name missing",
            "      Details:",
            "        [Unknown] deep",
            "  InnerError: [Parse] Bad token",
            "    InnerError: [Io] An error has occured");

        Assert.Equal(expected, Tree.ToString(true));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Missing_error_renders_the_unknown_fallback(bool debug)
    {
        // A default response has no error, so both renderings give the same fallback line with
        // status 0.
        Assert.Equal("StatusCode: 0, Error: [Unknown] An error has occured", new ErrorResponse().ToString(debug));
    }
}
