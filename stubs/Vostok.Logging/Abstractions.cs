// Stand-in for Vostok.Logging.Abstractions: the log interface, its events and level methods.
using System.Text.RegularExpressions;

namespace Vostok.Logging.Abstractions;

public enum LogLevel
{
    Debug,
    Info,
    Warn,
    Error,
    Fatal
}

public class LogEvent
{
    public LogEvent(LogLevel level, DateTimeOffset timestamp, string? messageTemplate, IReadOnlyDictionary<string, object?>? properties = null, Exception? exception = null)
    {
        Level = level;
        Timestamp = timestamp;
        MessageTemplate = messageTemplate;
        Properties = properties ?? new Dictionary<string, object?>();
        Exception = exception;
    }

    public LogLevel Level { get; }
    public DateTimeOffset Timestamp { get; }
    public string? MessageTemplate { get; }
    public IReadOnlyDictionary<string, object?> Properties { get; }
    public Exception? Exception { get; }

    public LogEvent WithProperty(string name, object? value) =>
        new(Level, Timestamp, MessageTemplate, new Dictionary<string, object?>(Properties) { [name] = value }, Exception);

    /// <summary>Fills the template: {0} takes the argument by index, {name} the property of that name.</summary>
    public string RenderMessage() =>
        MessageTemplate == null
            ? string.Empty
            : Regex.Replace(MessageTemplate, @"\{([^{}]+)\}", m => Properties.TryGetValue(m.Groups[1].Value, out var value) ? Convert.ToString(value) ?? "" : m.Value);
}

public interface ILog
{
    void Log(LogEvent @event);

    bool IsEnabledFor(LogLevel level);

    ILog ForContext(string context);
}

public static class LogExtensions
{
    public static void Debug(this ILog log, string messageTemplate, params object?[] args) => Write(log, LogLevel.Debug, null, messageTemplate, args);
    public static void Debug(this ILog log, Exception exception, string messageTemplate, params object?[] args) => Write(log, LogLevel.Debug, exception, messageTemplate, args);
    public static void Info(this ILog log, string messageTemplate, params object?[] args) => Write(log, LogLevel.Info, null, messageTemplate, args);
    public static void Info(this ILog log, Exception exception, string messageTemplate, params object?[] args) => Write(log, LogLevel.Info, exception, messageTemplate, args);
    public static void Warn(this ILog log, string messageTemplate, params object?[] args) => Write(log, LogLevel.Warn, null, messageTemplate, args);
    public static void Warn(this ILog log, Exception exception, string messageTemplate, params object?[] args) => Write(log, LogLevel.Warn, exception, messageTemplate, args);
    public static void Warn(this ILog log, Exception exception) => Write(log, LogLevel.Warn, exception, exception.Message, []);
    public static void Error(this ILog log, string messageTemplate, params object?[] args) => Write(log, LogLevel.Error, null, messageTemplate, args);
    public static void Error(this ILog log, Exception exception, string messageTemplate, params object?[] args) => Write(log, LogLevel.Error, exception, messageTemplate, args);
    public static void Error(this ILog log, Exception exception) => Write(log, LogLevel.Error, exception, exception.Message, []);
    public static void Fatal(this ILog log, string messageTemplate, params object?[] args) => Write(log, LogLevel.Fatal, null, messageTemplate, args);
    public static void Fatal(this ILog log, Exception exception, string messageTemplate, params object?[] args) => Write(log, LogLevel.Fatal, exception, messageTemplate, args);

    public static ILog ForContext<T>(this ILog log) => log.ForContext(typeof(T).Name);

    private static void Write(ILog log, LogLevel level, Exception? exception, string messageTemplate, object?[]? args)
    {
        if (!log.IsEnabledFor(level))
            return;
        var properties = new Dictionary<string, object?>();
        if (args is { Length: > 0 })
        {
            var names = Regex.Matches(messageTemplate, @"\{([^{}]+)\}").Select(m => m.Groups[1].Value).Distinct().ToList();
            for (var i = 0; i < args.Length; i++)
            {
                properties[i.ToString()] = args[i];
                if (i < names.Count && !int.TryParse(names[i], out _))
                    properties[names[i]] = args[i];
            }
        }
        log.Log(new LogEvent(level, DateTimeOffset.Now, messageTemplate, properties, exception));
    }
}

public class SilentLog : ILog
{
    public void Log(LogEvent @event)
    {
    }

    public bool IsEnabledFor(LogLevel level) => false;

    public ILog ForContext(string context) => this;
}

/// <summary>Writes each event as a line to the console.</summary>
public class ConsoleLog : ILog
{
    private readonly string? context;

    public ConsoleLog(string? context = null) => this.context = context;

    public void Log(LogEvent @event)
    {
        var line = $"{@event.Timestamp:yyyy-MM-dd HH:mm:ss.fff} {@event.Level.ToString().ToUpperInvariant(),-5} {(context == null ? "" : $"[{context}] ")}{@event.RenderMessage()}";
        if (@event.Exception != null)
            line += Environment.NewLine + @event.Exception;
        // The line is written at once on the caller's thread, whereas Vostok's ConsoleLog queues
        // events for a background writer.
        Console.WriteLine(line);
    }

    public bool IsEnabledFor(LogLevel level) => true;

    /// <summary>
    /// A second ForContext replaces the context here, so ForContext("a").ForContext("b") prints
    /// only [b]; Vostok keeps the earlier source contexts as well.
    /// </summary>
    public ILog ForContext(string context) => new ConsoleLog(context);
}

/// <summary>Writes to the Microsoft.Extensions.Logging logger the host gives.</summary>
public class MicrosoftLog : ILog
{
    private readonly Microsoft.Extensions.Logging.ILoggerFactory? factory;
    private readonly Microsoft.Extensions.Logging.ILogger logger;

    public MicrosoftLog(Microsoft.Extensions.Logging.ILogger logger) => this.logger = logger;

    public MicrosoftLog(Microsoft.Extensions.Logging.ILoggerFactory factory, string category = "Vostok")
        : this(factory.CreateLogger(category)) => this.factory = factory;

    public void Log(LogEvent @event) =>
        Microsoft.Extensions.Logging.LoggerExtensions.Log(logger, ToMicrosoft(@event.Level), @event.Exception, "{Message}", @event.RenderMessage());

    public bool IsEnabledFor(LogLevel level) => logger.IsEnabled(ToMicrosoft(level));

    public ILog ForContext(string context) => factory == null ? this : new MicrosoftLog(factory, context);

    private static Microsoft.Extensions.Logging.LogLevel ToMicrosoft(LogLevel level) => level switch
    {
        LogLevel.Debug => Microsoft.Extensions.Logging.LogLevel.Debug,
        LogLevel.Info => Microsoft.Extensions.Logging.LogLevel.Information,
        LogLevel.Warn => Microsoft.Extensions.Logging.LogLevel.Warning,
        LogLevel.Error => Microsoft.Extensions.Logging.LogLevel.Error,
        _ => Microsoft.Extensions.Logging.LogLevel.Critical
    };
}

/// <summary>The process-wide log; the host sets it with Configure, else events go to the console.</summary>
public static class LogProvider
{
    /// <summary>
    /// The default is a ConsoleLog here, whereas Vostok's LogProvider gives a SilentLog until a log
    /// is configured.
    /// </summary>
    private static ILog log = new ConsoleLog();

    public static ILog Get() => log;

    /// <summary>
    /// A later call simply replaces the log here, whereas Vostok's Configure throws on a second
    /// call unless overwriting is allowed.
    /// </summary>
    public static void Configure(ILog newLog) => log = newLog ?? throw new ArgumentNullException(nameof(newLog));
}
