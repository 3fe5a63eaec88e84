/*
 * Wraps an ILogger so that each templated log call also carries a set of context values as named
 * properties. The context is this logger's own dictionary merged over an optional parent, with the
 * child's values winning. Log rebuilds the message template by putting one placeholder per context
 * key in front of it. It also puts the context values ahead of the call's own arguments, then
 * sends the result to the wrapped logger.
 */
using Microsoft.Extensions.Logging;

namespace Talk.Platform.Common.Logs.Log;

internal class ContextLogger(Dictionary<string, object?> context, ILogger internalLogger, IReadOnlyDictionary<string, object?>? parentContext = null)
    : ILogger
{
    internal IReadOnlyDictionary<string, object?> Context { get; } = MergeContext(context, parentContext);
    internal ILogger BaseLogger { get; } = internalLogger;

    /// <summary>
    /// Each key becomes a placeholder, so context {UserId, Tenant} gives "{UserId} {Tenant} ". The
    /// prefix and the values come from separate merges of the same inputs, so their order matches.
    /// </summary>
    private readonly string _prefix = string.Concat(MergeContext(context, parentContext).Select(x => $"{{{x.Key}}} "));
    private readonly object?[] _contextParams = MergeContext(context, parentContext).Values.ToArray();

    // 親コンテキストとコンテキストをマージして新しいコンテキストを作成
    private static Dictionary<string, object?> MergeContext(Dictionary<string, object?> context,
        IReadOnlyDictionary<string, object?>? parentContext = null)
    {
        // Without a parent, the caller's dictionary is returned as is rather than copied.
        if (parentContext == null) return context;

        var mergedContext = new Dictionary<string, object?>(parentContext);
        // Parent {A:1, B:2} with context {B:3} gives {A:1, B:3}.
        foreach (var kvp in context) mergedContext[kvp.Key] = kvp.Value;
        return mergedContext;
    }

    public IDisposable? BeginScope<TState>(TState state) where TState : notnull => BaseLogger.BeginScope(state);
    public bool IsEnabled(LogLevel logLevel) => BaseLogger.IsEnabled(logLevel);

    // コンテキストを適用してログメッセージを出力する
    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter)
    {
        if (!IsEnabled(logLevel)) return;

        // 状態がログメッセージのプロパティリストであることを確認
        if (state is IReadOnlyList<KeyValuePair<string, object?>> propertyValues)
        {
            var originalFormat = string.Empty;
            List<object?> originalParams = [];

            foreach(var propertyValue in propertyValues)
            {
                // The template sits under the "{OriginalFormat}" key, and the other entries are
                // the call's argument values in order.
                if(propertyValue.Key == "{OriginalFormat}" && propertyValue.Value is string format)
                    originalFormat = format;
                else
                    originalParams.Add(propertyValue.Value);
            }

            if (!string.IsNullOrEmpty(originalFormat))
            {
                var newFormat = $"{_prefix}: {originalFormat}";
                // Context values go first to fill the prefix placeholders, so "Hello {Name}" with
                // context UserId=5 logs "{UserId} : Hello {Name}" with [5, name].
                var newParams = _contextParams.Concat(originalParams).ToArray();

                BaseLogger.Log(logLevel, eventId, exception, newFormat, newParams);
                return;
            }
        }
        // State without a template is passed through without the context.
        BaseLogger.Log<TState>(logLevel, eventId, state, exception, formatter);
    }
}
