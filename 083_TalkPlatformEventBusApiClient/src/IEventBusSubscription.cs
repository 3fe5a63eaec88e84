using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Talk.Platform.EventBus.Api.Models;

#nullable enable
namespace Talk.Platform.EventBus.Api.Client
{
    /// <summary>
    /// Подписка на события от EventBus.
    /// </summary>
    public interface IEventBusSubscription : IAsyncDisposable
    {
        /// <summary>
        /// Событие получения EventMessage из EventBus.
        /// </summary>
        event EventHandler<EventMessage<JsonElement>>? OnEvent;

        /// <summary>
        /// Подтверждает получения EventMessage из EventBus.
        /// </summary>
        Task Acknowledge(string subscriptionId, string eventId, CancellationToken cancellationToken = default);
    }
}
