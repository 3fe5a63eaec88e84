/*
 * Pushes name/value pairs onto Serilog's LogContext and keeps each returned handle, so that
 * disposing the scope pops them all. Add can be chained after Create to extend the same scope.
 * Null values and empty strings are skipped, so no property is pushed for them.
 */
using System.Collections.Generic;
using System.Linq;

using Serilog.Context;

namespace TelnoVik.Talk.Common.Log
{
    /// <summary>
    /// Используется для работы с LogContext в serilog. Позволяет пушить контекст в логи, а при диспосе - делает pop
    /// </summary>
    public class LogContextScope : System.IDisposable
    {
        /// <summary>
        /// Holds one handle per pushed property, in push order.
        /// </summary>
        private readonly List<System.IDisposable> _disposables = new List<System.IDisposable>();

        private LogContextScope(params (string Name, object Value)[] nameValues)
        {
            Add(nameValues);
        }

        public void Dispose()
        {
            // Handles are disposed last-pushed first, which unwinds LogContext in the reverse of
            // the order the properties were added.
            _disposables.Reverse();
            foreach (var disposable in _disposables)
                disposable.Dispose();
        }

        public LogContextScope Add(params (string Name, object Value)[] nameValues)
        {
            foreach (var nameValue in nameValues)
                Add(nameValue.Name, nameValue.Value);
            return this;
        }

        public LogContextScope Add(string name, object value)
        {
            if (value is null || (value is string strValue && string.IsNullOrEmpty(strValue)))
                return this;

            var disposable = LogContext.PushProperty(name, value);
            _disposables.Add(disposable);
            return this;
        }

        public static LogContextScope Create(params (string Name, object Value)[] nameValues)
        {
            return new LogContextScope(nameValues);
        }

        public static LogContextScope Create(string name, object value)
        {
            return new LogContextScope((name, value));
        }

        public static LogContextScope Create(IEnumerable<(string Name, object Value)> nameValues)
        {
            return Create(nameValues.ToArray());
        }

        public static System.IDisposable Create(IDictionary<string, object> nameValues)
        {
            // Returns the same scope as the other overloads, typed only as IDisposable.
            return Create(nameValues.Select(x => (x.Key, x.Value)));
        }
    }
}
