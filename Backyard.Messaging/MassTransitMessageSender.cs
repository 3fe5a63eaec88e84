using MassTransit;

namespace Backyard.Messaging;

/// <summary>
/// Publishes events on the bus: every endpoint bound to the event's exchange gets a copy.
/// </summary>
public class MassTransitMessageSender(IBus bus) : IMessageSender
{
    public Task PublishEventAsync<T>(T message) where T : class =>
        bus.Publish(message);
}
