// Stand-in for Vostok.Logging.Tracing: adds the current trace to each event a log writes.
using Vostok.Logging.Abstractions;
using Vostok.Tracing.Abstractions;

namespace Vostok.Logging.Tracing;

public static class TracingLogExtensions
{
    public static ILog WithTracingProperties(this ILog log, ITracer tracer) => new TracingLog(log, tracer);

    private class TracingLog : ILog
    {
        private readonly ILog inner;
        private readonly ITracer tracer;

        public TracingLog(ILog inner, ITracer tracer)
        {
            this.inner = inner;
            this.tracer = tracer;
        }

        public void Log(LogEvent @event)
        {
            var context = tracer?.CurrentContext;
            inner.Log(context == null ? @event : @event.WithProperty("traceId", context.TraceId).WithProperty("spanId", context.SpanId));
        }

        public bool IsEnabledFor(LogLevel level) => inner.IsEnabledFor(level);

        public ILog ForContext(string context) => new TracingLog(inner.ForContext(context), tracer);
    }
}
