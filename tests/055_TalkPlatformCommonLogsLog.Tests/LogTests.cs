/*
 * Tests the logger context helpers against a real Serilog pipeline whose only sink is the test
 * class, so every event lands in _events for inspection. xUnit creates a new instance per test, so
 * each test starts with an empty list. WithContext is checked for how it merges and prefixes
 * properties and keeps event ids. The two scope types are checked for when and how their
 * properties apply.
 */
using Microsoft.Extensions.Logging;
using Serilog.Core;
using Serilog.Events;
using Serilog.Extensions.Logging;
using Talk.Platform.Common.Logs.Log;

namespace Talk.Platform.Common.Logs.Tests;

public class LogTests : ILogEventSink
{
    private readonly List<LogEvent> _events = [];
    private readonly Microsoft.Extensions.Logging.ILogger _logger;

    /// <summary>
    /// Enrich.FromLogContext is what lets the scope tests see their properties. The category name
    /// becomes the SourceContext property expected in the scope test.
    /// </summary>
    public LogTests() =>
        _logger = new SerilogLoggerProvider(new Serilog.LoggerConfiguration().Enrich.FromLogContext().WriteTo.Sink(this).CreateLogger()).CreateLogger("t");

    public void Emit(LogEvent logEvent) => _events.Add(logEvent);

    [Fact]
    public void Context_logger_prefixes_merged_context()
    {
        // Chained contexts merge by key and the later value wins, so user becomes u2. The names
        // are prefixed to the template in insertion order, giving {room} {user} before the
        // message.
        var logger = _logger.WithContext(new() { ["room"] = "r1", ["user"] = "u1" })
                            .WithContext(new() { ["user"] = "u2" });

        logger.LogInformation("Joined {device}", "d1");

        var e = Assert.Single(_events);
        Assert.Equal("{room} {user} : Joined {device}", e.MessageTemplate.Text);
        Assert.Equal("\"r1\" \"u2\" : Joined \"d1\"", e.RenderMessage());
    }

    [Fact]
    public void Context_logger_keeps_the_event_id()
    {
        var logger = _logger.WithContext(new() { ["room"] = "r1" });

        logger.LogInformation(new EventId(7, "join"), "Joined {device}", "d1");
        // The raw Log overload with a plain formatter is included so both logging paths through
        // the context logger are checked for keeping the id.
        logger.Log(LogLevel.Information, new EventId(7, "join"), "plain", null, (s, _) => s);

        Assert.Equal(2, _events.Count);
        Assert.All(_events, e => Assert.Equal("{ Id: 7, Name: \"join\" }", e.Properties["EventId"].ToString()));
    }

    [Fact]
    public void Scope_properties_apply_only_inside_and_skip_empty_values()
    {
        // Null and empty values are dropped, so inside the scope only call is added next to the
        // logger's SourceContext.
        using (LogContextScope.Create(new Dictionary<string, object?> { ["call"] = "c1", ["none"] = null, ["empty"] = "" }))
            _logger.LogInformation("inside");
        _logger.LogInformation("outside");

        Assert.Equal(["call", "SourceContext"], _events[0].Properties.Keys.Order());
        Assert.False(_events[1].Properties.ContainsKey("call"));
    }

    [Fact]
    public void Top_level_context_adds_late_values_without_overwriting()
    {
        using (LogTopLevelContextScope.Create(("requestId", "q1"), ("user", "ctx")))
        {
            // Set after the scope opened, room still reaches the event. Meanwhile the scope's user
            // value loses to the message's own user argument, which renders as msg.
            LogTopLevelContextScope.Context["room"] = "r1";
            _logger.LogInformation("By {user}", "msg");
        }

        var p = Assert.Single(_events).Properties;
        Assert.Equal(["\"q1\"", "\"r1\"", "\"msg\""], new[] { "requestId", "room", "user" }.Select(k => p[k].ToString()));
        // Disposing the outermost scope leaves the dummy context in place.
        Assert.True(LogTopLevelContextScope.Context.IsDummy);
    }

    [Fact]
    public void Top_level_context_is_restored_after_a_nested_scope()
    {
        using (LogTopLevelContextScope.Create(("requestId", "q1")))
        {
            // Disposing the inner scope must bring back the outer context, so the later room value
            // is written to the outer one and reaches the event.
            using (LogTopLevelContextScope.Create(("inner", "i1")))
            {
            }
            LogTopLevelContextScope.Context["room"] = "r1";
            _logger.LogInformation("After");
        }

        Assert.Equal("\"r1\"", Assert.Single(_events).Properties["room"].ToString());
    }
}
