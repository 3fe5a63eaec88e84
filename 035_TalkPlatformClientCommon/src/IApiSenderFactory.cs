/*
 * Creates API senders, either plain or throttled by capacity and queue limits.
 */
namespace Talk.Platform.Client.Common;

public interface IApiSenderFactory
{
    ITalkApiSender Create();

    ITalkApiSender CreateClientWithThrottling(int capacityPerCore, int queueLimit, TimeSpan? throttlingDeadline);
}
