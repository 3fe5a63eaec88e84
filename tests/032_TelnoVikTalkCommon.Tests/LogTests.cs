/*
 * Collects Serilog events in the test class itself, which acts as the sink behind a
 * Microsoft.Extensions.Logging logger, and checks the log helpers. These are the enricher that
 * masks keys in request paths, and context loggers that prefix merged context values to the
 * template. They also include the top-level context scope, which adds values to events logged
 * inside it, and OperationDurationLogger, which logs only past its border.
 */
using Microsoft.Extensions.Logging;
using Serilog.Core;
using Serilog.Events;
using Serilog.Extensions.Logging;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.Common.Logs.Enricher;
using TelnoVik.Talk.Common.Logs.Log;

namespace TelnoVik.Talk.Common.Tests;

public class LogTests : ILogEventSink
{
    private readonly List<LogEvent> _events = [];
    private readonly Microsoft.Extensions.Logging.ILogger _logger;

    public LogTests() =>
        _logger = new SerilogLoggerProvider(new Serilog.LoggerConfiguration().Enrich.FromLogContext().WriteTo.Sink(this).CreateLogger()).CreateLogger("t");

    public void Emit(LogEvent logEvent) => _events.Add(logEvent);

    /// <summary>
    /// Only known route shapes are masked: the key segment after recordings, recordings/v2,
    /// broadcastingTasks and file becomes a named placeholder, fixed words like create and bulk are
    /// kept, users paths are left alone, and the /API/File case comes back lowercased.
    /// </summary>
    [Theory]
    [InlineData("/api/recordings/abc123/stop", "/api/recordings/<recordingKey>/stop")]
    [InlineData("/api/recordings/create", "/api/recordings/create")]
    [InlineData("/api/recordings/v2/abc123", "/api/recordings/v2/<recordingKey>")]
    [InlineData("/api/broadcastingTasks/tok/readyArtifacts", "/api/broadcastingTasks/<sessionToken>/readyArtifacts")]
    [InlineData("/recording-blob/bulk", "/recording-blob/bulk")]
    [InlineData("/API/File/abc", "/api/file/<fileKey>")]
    [InlineData("/api/users/abc", "/api/users/abc")]
    public void Request_path_keys_are_masked(string path, string expected)
    {
        var e = new LogEvent(DateTimeOffset.Now, LogEventLevel.Information, null, MessageTemplate.Empty,
            [new LogEventProperty("RequestPath", new ScalarValue(path))]);

        // The enricher rewrites the event's RequestPath property in place and works with a null
        // property factory.
        new SanitizeLogPropertiesEnricher().Enrich(e, null);

        Assert.Equal($"\"{expected}\"", e.Properties["RequestPath"].ToString());
    }

    [Fact]
    public void Context_logger_prefixes_merged_context()
    {
        // The second WithContext replaces user with u2 and keeps room, and the keys prefix the
        // template in the order they were first added.
        var logger = _logger.WithContext(new() { ["room"] = "r1", ["user"] = "u1" })
                            .WithContext(new() { ["user"] = "u2" });

        logger.LogInformation("Joined {device}", "d1");

        var e = Assert.Single(_events);
        // The context placeholders come before " : " and the original message template follows.
        Assert.Equal("{room} {user} : Joined {device}", e.MessageTemplate.Text);
        Assert.Equal("\"r1\" \"u2\" : Joined \"d1\"", e.RenderMessage());
    }

    [Fact]
    public void Context_logger_keeps_the_event_id()
    {
        var logger = _logger.WithContext(new() { ["room"] = "r1" });

        logger.LogInformation(new EventId(7, "join"), "Joined {device}", "d1");
        // One event goes through the template extension and the other through Log with a plain
        // formatter, and both must keep event id 7 and its name.
        logger.Log(LogLevel.Information, new EventId(7, "join"), "plain", null, (s, _) => s);

        Assert.Equal(2, _events.Count);
        Assert.All(_events, e => Assert.Equal("{ Id: 7, Name: \"join\" }", e.Properties["EventId"].ToString()));
    }

    [Fact]
    public void Top_level_context_adds_late_values_without_overwriting()
    {
        // The scope opens with requestId and user, and values set later through Context are added
        // to events logged inside it.
        using (LogTopLevelContextScope.Create(("requestId", "q1"), ("user", "ctx")))
        {
            LogTopLevelContextScope.Context.Set("room", "r1").Set("empty", "");
            // The message's own user argument wins over the scope's user value, and the empty
            // value is not added.
            _logger.LogInformation("By {user}", "msg");
        }

        var p = Assert.Single(_events).Properties;
        Assert.Equal(["\"q1\"", "\"r1\"", "\"msg\""], new[] { "requestId", "room", "user" }.Select(k => p[k].ToString()));
        Assert.False(p.ContainsKey("empty"));
        // Once the scope has ended, Context reads as a dummy.
        Assert.True(LogTopLevelContextScope.Context.IsDummy);
    }

    [Fact]
    public void Top_level_context_is_restored_after_a_nested_scope()
    {
        using (LogTopLevelContextScope.Create(("requestId", "q1")))
        {
            // Disposing the inner scope must bring back the outer one, so room set afterwards
            // still reaches the event.
            using (LogTopLevelContextScope.Create(("inner", "i1")))
            {
            }
            LogTopLevelContextScope.Context.Set("room", "r1");
            _logger.LogInformation("After");
        }

        Assert.Equal("\"r1\"", Assert.Single(_events).Properties["room"].ToString());
    }

    /// <summary>
    /// The 20 ms sleep passes a border of 0, giving one event, but not a 60-second border, giving
    /// none.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(60_000, 0)]
    public void Slow_operation_is_logged_past_the_border(int borderMs, int expected)
    {
        using (new OperationDurationLogger(_logger, TimeSpan.FromMilliseconds(borderMs), "Export {id}", 7))
            Thread.Sleep(20);

        Assert.Equal(expected, _events.Count);
        Assert.All(_events, e => Assert.Equal("Export {id}. Время выполнения {Elapsed} ms", e.MessageTemplate.Text));
    }
}
