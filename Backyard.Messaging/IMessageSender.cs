/*
 * Publishes an event message; MassTransitMessageSender puts it on the bus for every subscriber.
 */
namespace Backyard.Messaging;

public interface IMessageSender
{
    Task PublishEventAsync<T>(T message) where T : class;
}
