/*
 * Routes a Microsoft.Extensions.Logging logger through Serilog into the test class itself, which
 * acts as the sink and collects every LogEvent, so each test can inspect the template and
 * properties of what it logged. The tests cover how ErrorExceptionWithProperties merges an
 * exception's template, data and identity into the caller's template. They also check how
 * LogRecordBuilder turns API error fields into properties, what exception hashes depend on, and
 * that an ErrorCode value can be created only once.
 */
using Microsoft.Extensions.Logging;
using Serilog.Core;
using Serilog.Events;
using Serilog.Extensions.Logging;
using Talk.Platform.Common.Exceptions;
using Talk.Platform.Common.Exceptions.Exceptions;
using Talk.Platform.Common.Exceptions.Extensions;
using Talk.Platform.Common.Exceptions.Log;

namespace Talk.Platform.Common.Exceptions.Tests;

public class ExceptionLogTests : ILogEventSink
{
    private readonly List<LogEvent> _events = [];
    private readonly Microsoft.Extensions.Logging.ILogger _logger;
    /// <summary>
    /// Static, so the code is created once for the class; creating the same code a second time
    /// throws, as the last test checks.
    /// </summary>
    private static readonly ErrorCodes.ErrorCode RoomNotFound = "room.notFound";

    public ExceptionLogTests() =>
        _logger = new SerilogLoggerProvider(new Serilog.LoggerConfiguration().Enrich.FromLogContext().WriteTo.Sink(this).CreateLogger()).CreateLogger("t");

    public void Emit(LogEvent logEvent) => _events.Add(logEvent);

    /// <summary>
    /// Returns the rendered value of one property of the single collected event, or null when the
    /// property is absent; Serilog renders string values with their quotes.
    /// </summary>
    private string Prop(string name) => _events.Single().Properties.TryGetValue(name, out var v) ? v.ToString() : null;

    // Its text shows its own id, so repeats differ only by the id.
    private class TracedException() : TalkExceptionBase("Failed", LogLevel.Error)
    {
        public override string Message => $"{base.Message} [{Id}]";
    }

    /// <summary>
    /// Throwing and catching gives the exception a stack trace from this call site; an exception
    /// that is only constructed has none.
    /// </summary>
    private static Exception Thrown(Func<Exception> create)
    {
        try { throw create(); }
        catch (Exception e) { return e; }
    }

    [Fact]
    public void Talk_exception_is_logged_with_its_template_and_properties()
    {
        var ex = new NotFoundException(RoomNotFound, "Room not found", LogLevel.Warning, "Room {room} not found", "r1");
        ex.Data["userId"] = "u1";
        // A null data value is not logged, so exceptionData.none must be missing, as must
        // uiErrorDetails, which this exception does not set.
        ex.Data["none"] = null;

        _logger.ErrorExceptionWithProperties("Request {path} failed", ex, "/rooms");

        // The exception's own template is appended after "; ", and its argument r1 becomes the
        // room property next to the caller's path.
        Assert.Equal("Request {path} failed; Room {room} not found", _events.Single().MessageTemplate.Text);
        Assert.Same(ex, _events.Single().Exception);
        Assert.Equal(["\"r1\"", $"\"{ex.Id}\"", "\"room.notFound\"", "\"Room not found\"", "\"NotFoundException\"", "\"u1\"", null, null],
            new[] { "room", "exceptionId", "uiErrorCode", "exceptionMessage", "exceptionType", "exceptionData.userId", "exceptionData.none", "uiErrorDetails" }.Select(Prop));
    }

    [Fact]
    public void Other_exception_message_joins_the_template()
    {
        // For an exception that is not a Talk exception, its message goes into an exceptionMessage
        // placeholder appended to the template.
        _logger.ErrorExceptionWithProperties("Send failed", new InvalidOperationException("boom"));

        Assert.Equal("Send failed; {exceptionMessage}", _events.Single().MessageTemplate.Text);
        Assert.Equal("\"boom\"", Prop("exceptionMessage"));
    }

    [Fact]
    public void Api_error_fields_become_properties_and_nulls_are_dropped()
    {
        // Passing a null API error adds nothing, so the error keys are exactly the four fields set
        // on the TalkError.
        LogRecordBuilder.Create(LogLevel.Warning, "Error returned")
            .AddLogRecordInfoFrom(new TalkError("e1", "NotFound", "Room not found") { ErrorCode = "room" })
            .AddLogRecordInfoFrom((ITalkApiError)null)
            .LogTo(_logger);

        Assert.Equal(["errorCode", "errorId", "errorMessage", "errorType"], _events.Single().Properties.Keys.Where(k => k.StartsWith("error")).Order());
    }

    [Fact]
    public void Exception_hash_ignores_the_instance_id_but_not_the_stack()
    {
        var a = Thrown(() => new TracedException());
        var b = Thrown(() => new TracedException());

        Assert.NotEqual(a.Message, b.Message);
        // a and b are thrown from the same site, so their stacks match and the hash ignores the
        // different ids in their messages; the third exception is never thrown, and its missing
        // stack makes its hash differ.
        Assert.Equal(a.ToExceptionHash(), b.ToExceptionHash());
        Assert.NotEqual(a.ToExceptionHash(), new TracedException().ToExceptionHash());
    }

    [Fact]
    public void Error_code_may_be_created_once()
    {
        Assert.Equal("room.notFound", (string)RoomNotFound);
        Assert.Throws<ArgumentException>(() => { ErrorCodes.ErrorCode again = "room.notFound"; });
    }
}
