/*
 * Wraps an ILogger so that every structured message carries a fixed set of context values. The
 * constructor turns the merged context into a template prefix of "{Key} " placeholders and a
 * matching argument array. Log then puts both in front of the caller's own template and arguments
 * before passing the result to the base logger. Scopes and level checks go straight to the base
 * logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging;

namespace TelnoVik.Talk.Common.Log
{
    internal class ContextLogger : ILogger
    {
        private readonly string _prefix;
        /// <summary>
        /// Holds the context values in the same order as the placeholders in _prefix, which Log
        /// relies on to line values up with the template.
        /// </summary>
        private readonly object[] _contextParams;

        internal IReadOnlyDictionary<string, object> Context { get; }
        internal ILogger BaseLogger { get; }

        public ContextLogger(Dictionary<string, object> context, ILogger internalLogger, IReadOnlyDictionary<string, object> parentContext = null)
        {
            Context = MergeContext(context, parentContext);
            this._contextParams = new object[Context.Count];
            var prefix = new StringBuilder();
            var i = 0;
            // Placeholders and values come from one pass over Context, so their positions match:
            // {UserId: 5, Room: "a"} gives the prefix "{UserId} {Room} " and the array [5, "a"].
            foreach (var contextRecord in Context)
            {
                prefix.Append($"{{{contextRecord.Key}}} ");
                _contextParams[i] = contextRecord.Value;
                i++;
            }
            this._prefix = prefix.ToString();
            BaseLogger = internalLogger;
        }

        private Dictionary<string, object> MergeContext(Dictionary<string, object> context, IReadOnlyDictionary<string, object> parentContext = null)
        {
            // Without a parent, the caller's dictionary becomes Context as is, without a copy.
            if (parentContext == null)
                return context;

            // A key in the child context overwrites a parent key of the same name.
            var mergedContext = new Dictionary<string, object>(parentContext);
            foreach (var kv in context)
                mergedContext[kv.Key] = kv.Value;

            return mergedContext;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return BaseLogger.BeginScope(state);
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return BaseLogger.IsEnabled(logLevel);
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;
            // Only state given as name/value pairs can be rewritten; anything else, or pairs
            // without a string {OriginalFormat}, falls through to the unchanged call below.
            if (state is IReadOnlyList<KeyValuePair<string, object>> structureState)
            {
                var originalFormat = string.Empty;
                var parameters = new List<object>();
                foreach (var keyValue in structureState)
                {
                    if (keyValue.Key == "{OriginalFormat}" && (keyValue.Value is string s))
                    {
                        originalFormat = s;
                        continue;
                    }

                    parameters.Add(keyValue.Value);
                }

                if (!string.IsNullOrEmpty(originalFormat))
                {
                    // Example: prefix "{UserId} " with template "Joined {Room}" gives "{UserId} :
                    // Joined {Room}" and arguments [5, "a"], with context values first to match
                    // the placeholder order.
                    var updated = _prefix + ": " + originalFormat;
                    BaseLogger.Log(logLevel, eventId, exception, updated, _contextParams.Concat(parameters).ToArray());
                    return;
                }
            }

            BaseLogger.Log(logLevel, eventId, state, exception, formatter);
        }
    }
}
