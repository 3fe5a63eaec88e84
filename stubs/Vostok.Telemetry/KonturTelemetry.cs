// Stand-in for Vostok.Telemetry.Kontur: the process tracer, and cluster client requests that carry the trace.
using Vostok.Clusterclient.Core;
using Vostok.Logging.Abstractions;
using Vostok.Tracing.Abstractions;

namespace Vostok.Telemetry.Kontur;

public static class KonturTracerProvider
{
    private static readonly ITracer Tracer = new Tracer();

    public static ITracer Get(ILog? log = null) => Tracer;
}

public static class KonturTracingClusterClientExtensions
{
    /// <summary>
    /// Each request gets a W3C traceparent header: the current trace (or a new one) and a new span.
    /// </summary>
    public static void SetupDistributedKonturTracing(this IClusterClientConfiguration configuration, ITracer? tracer = null)
    {
        tracer ??= KonturTracerProvider.Get();
        configuration.AddRequestTransform(request =>
        {
            var traceId = tracer.CurrentContext?.TraceId ?? Guid.NewGuid();
            var spanId = Guid.NewGuid().ToString("N")[..16];
            return request.WithHeader("traceparent", $"00-{traceId:N}-{spanId}-01");
        });
    }
}
