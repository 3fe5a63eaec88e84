using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Serilog.Context;

using TelnoVik.Talk.Common.Logs.Enricher;

namespace TelnoVik.Talk.Common.Log
{
    /// <summary>
    /// Используется для работы с LogContext в serilog. Позволяет пушить контекст в логи, а при диспосе - делает pop
    /// </summary>
    public class LogTopLevelContextScope : System.IDisposable
    {
        private readonly System.IDisposable _topLevelContextDisposable;
        private LogTopLevelContext _previousContext;
        /// <summary>
        /// Returns the shared Dummy instead of null when no scope is active, so callers can call
        /// Set without checks.
        /// </summary>
        public static LogTopLevelContext Context => _context.Value ?? LogTopLevelContext.Dummy;
        /// <summary>
        /// AsyncLocal makes the context follow the async flow of the request that created it.
        /// </summary>
        private static readonly AsyncLocal<LogTopLevelContext> _context = new AsyncLocal<LogTopLevelContext>();

        public static System.IDisposable Create(IEnumerable<(string Name, object Value)> nameValues)
        {
            var context = new LogTopLevelContext(nameValues);
            var previousContext = _context.Value;
            // Replaces any context already set for this flow until this scope is disposed.
            _context.Value = context;
            return new LogTopLevelContextScope(LogContext.Push(context)) { _previousContext = previousContext };
        }

        public static System.IDisposable Create(params (string Name, object Value)[] nameValues)
        {
            return Create(nameValues.AsEnumerable());
        }

        public LogTopLevelContextScope(System.IDisposable topLevelContextDisposable)
        {
            _topLevelContextDisposable = topLevelContextDisposable;
        }

        public void Dispose()
        {
            _topLevelContextDisposable.Dispose();
            // Restores the outer context, so an enclosing scope's Context stays available after this.
            _context.Value = _previousContext;
        }
    }
}
