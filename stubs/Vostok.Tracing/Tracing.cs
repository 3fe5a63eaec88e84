// Stand-in for Vostok.Tracing.Abstractions: the tracer a log or client reads the current trace from.
namespace Vostok.Tracing.Abstractions;

public interface ITracer
{
    TraceContext? CurrentContext { get; set; }
}

public class TraceContext
{
    public TraceContext(Guid traceId, Guid spanId)
    {
        TraceId = traceId;
        SpanId = spanId;
    }

    public Guid TraceId { get; }
    public Guid SpanId { get; }
}

public class Tracer : ITracer
{
    private readonly AsyncLocal<TraceContext?> current = new();

    public TraceContext? CurrentContext
    {
        get => current.Value;
        set => current.Value = value;
    }
}
