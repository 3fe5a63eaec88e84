using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Talk.Platform.Client.Common.Entities;
using Talk.Platform.EventBus.Api.Models;

namespace Talk.Platform.EventBus.Api.Client
{
    /// <summary>
    /// Клиент для работы с EventBus API
    /// </summary>
    public interface IEventBusApiClient
    {
        /// <summary>
        /// Получить состояния по типу события и фильтрам
        /// </summary>
        Task<TalkApiResponse<TResponse>> GetState<TResponse>(EventType eventType, string domainId, string userId, params (string Name, string Value)[] queryParameters);

        /// <summary>
        /// Отправить событие в EventBus
        /// </summary>
        Task<TalkApiResponse> PostEvent<TPayload>(EventType eventType, string domainId, TPayload payload);

        /// <summary>
        /// Отправить обновления состояния пресенса
        /// </summary>
        Task<TalkApiResponse> PostStateUpdate<TPayload>(List<StateUpdateRequest<TPayload>> requests);

        /// <summary>
        /// Подписаться на события 
        /// </summary>
        Task<IEventBusSubscription> Subscribe(string consumerId, EventType[] eventTypes, SubscribeFilters filters = null, bool useStream = false, CancellationToken cancellationToken = default);
    }
}
