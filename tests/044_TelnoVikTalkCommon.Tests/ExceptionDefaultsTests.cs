using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Common.Tests;

public class ExceptionDefaultsTests
{
    public static TheoryData<TalkExceptionBase, LogLevel> MessageOnly => new()
    {
        { new BadRequestException("bad"), LogLevel.Warning },
        { new EntityAlreadyExistsException("exists"), LogLevel.Debug },
        { new PaymentRequiredException("pay"), LogLevel.Information },
    };

    [Theory]
    [MemberData(nameof(MessageOnly))]
    public void Message_only_error_has_no_code_and_its_type_severity(TalkExceptionBase e, LogLevel expected)
    {
        Assert.Null(e.UiErrorCode);
        Assert.Equal(expected, e.LogSeverity);
        Assert.Equal(e.Message, e.LogMessageTemplate);
    }

    private static readonly ErrorCode Code = "defaults.coded";

    [Fact]
    public void Coded_error_carries_code_details_and_message_and_logs_at_trace()
    {
        var details = new Dictionary<string, object> { ["room"] = "r1" };
        var e = new ConflictException(Code, details, "Room is busy");

        Assert.Equal("defaults.coded", (string)e.UiErrorCode);
        Assert.Same(details, e.UiErrorDetails);
        Assert.Equal("Room is busy", e.Message);
        Assert.Equal(LogLevel.Trace, e.LogSeverity);
    }
}
