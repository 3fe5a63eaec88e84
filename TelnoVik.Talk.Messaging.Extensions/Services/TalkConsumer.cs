using MassTransit;
using Microsoft.Extensions.Logging;

namespace TelnoVik.Talk.Messaging.Extensions.Services;

/// <summary>
/// Runs the handler inside a log scope of the message's properties. A failure is logged with the
/// consumer's own text and not rethrown, so the event is not redelivered.
/// </summary>
public abstract class TalkConsumer<T>(ILogger logger) : IConsumer<T> where T : class
{
    public async Task Consume(ConsumeContext<T> context)
    {
        var properties = GetLogProperties(context.Message).ToDictionary(p => p.Item1, p => p.Item2);
        using var scope = logger.BeginScope(properties);
        try
        {
            logger.LogDebug("Consuming {MessageType} {MessageId}", typeof(T).Name, context.MessageId);
            await ConsumeAsync(context.Message, context.CancellationToken);
        }
        catch (Exception exception)
        {
            var (message, args) = GetErrorLogInfo(context.Message, exception);
            logger.LogError(exception, message, args);
        }
    }

    public abstract Task ConsumeAsync(T message, CancellationToken cancellationToken);

    protected abstract (string, object)[] GetLogProperties(T message);

    protected abstract (string, object[]) GetErrorLogInfo(T message, Exception exception);
}
