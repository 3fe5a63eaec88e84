/*
 * Publishes presence events to the event bus by wrapping each payload in a single-item list of
 * state update requests and posting it through the API client. Status changes are sent only when
 * the experiment service enables presence events for the domain, while heartbeats are always sent.
 * Neither method lets a failure reach the caller: non-success responses are logged as warnings and
 * exceptions are logged as errors. Heartbeat results also feed two counters, one for users
 * reported and one for failed sends.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using JetBrains.Annotations;

using Microsoft.Extensions.Logging;

using Talk.Platform.EventBus.Api.Client;
using Talk.Platform.EventBus.Api.Models;
using Talk.Platform.EventBus.Api.Models.Presence;

using TelnoVik.Talk.Experiments.Services;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.EventBus.Client.Extensions;

namespace TelnoVik.Talk.EventBus.Client;

public class PresenceEventSender : IPresenceEventSender
{
    public PresenceEventSender(
        IEventBusApiClient eventBusApiClient,
        IExperimentService experimentService,
        ITalkMeterFactory talkMeterFactory,
        ILogger<PresenceEventSender> logger)
    {
        _eventBusApiClient = eventBusApiClient;
        _experimentService = experimentService;
        _logger = logger;
        // Incremented by the number of users in each successful heartbeat payload, not by one per
        // message.
        _sentHeartbeatsCount = talkMeterFactory.CreateCounter<long>("ws_heartbeat_sent_count", "Количество отправленных heartbeat-сообщений");
        // Incremented by one for each failed heartbeat call, whether the response was unsuccessful
        // or an exception was thrown.
        _heartbeatSendErrorsCount = talkMeterFactory.CreateCounter<long>("ws_heartbeat_send_errors_count", "Количество ошибок при отправке heartbeat-сообщений");
    }

    public async Task SendStatusChange([NotNull] string domainId, [NotNull] string userId, [NotNull] string userKey,
                                 PresenceEvent eventType, string deviceId = null, string roomName = null)
    {
        try
        {
            // The experiment check is inside the try, so its failure is logged rather than thrown,
            // and a disabled domain returns without any log entry.
            if (!await _experimentService.IsEnabledSendingPresenceEvents(domainId))
                return;

            var payload = new PresenceStatusStateUpdatePayload
            {
                Event = eventType,
                DeviceId = deviceId,
                RoomName = roomName
            };

            // The user key is not part of the request and is used only in log messages.
            var updates = new List<StateUpdateRequest<PresenceStatusStateUpdatePayload>>
            {
                new()
                {
                    EventType = EventType.PresenceStatus,
                    DomainId = domainId,
                    UserId = userId,
                    Payload = payload
                }
            };

            _logger.LogInformation("Отправка PresenceStatusStateUpdate {@payload}", payload);
            // An unsuccessful result is logged with its status code and message and is not
            // retried.
            var getStateUpdateResult = await _eventBusApiClient.PostStateUpdate(updates);
            if (!getStateUpdateResult.IsSuccessful)
                _logger.LogWarning("Не удалось отправить событие статуса в EventBus для пользователя {userKey}: {statusCode} {statusMessage}",
                    userKey, getStateUpdateResult.StatusCode, getStateUpdateResult.StatusMessage);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка при отправке события статуса в EventBus для пользователя {userKey}", userKey);
        }
    }

    public async Task SendHeartbeat(PresenceHeartbeatStateUpdatePayload payload)
    {
        try
        {
            var updates = new List<StateUpdateRequest<PresenceHeartbeatStateUpdatePayload>>
            {
                new()
                {
                    // Heartbeats carry no domain and are not gated by the experiment check.
                    EventType = EventType.PresenceHeartbeat,
                    DomainId = null,
                    Payload = payload
                }
            };

            var getStateUpdateResult = await _eventBusApiClient.PostStateUpdate(updates);
            if (!getStateUpdateResult.IsSuccessful)
            {
                _logger.LogWarning("Не удалось отправить heartbeat в EventBus: {statusCode} {statusMessage}",
                    getStateUpdateResult.StatusCode, getStateUpdateResult.StatusMessage);
                _heartbeatSendErrorsCount.Add(1);
                // Returning here keeps a failed send from also being counted as sent users.
                return;
            }

            // For example, a successful payload with 3 users adds 3 to the sent counter.
            _sentHeartbeatsCount.Add(payload.Users.Count);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка при отправке heartbeat в EventBus");
            _heartbeatSendErrorsCount.Add(1);
        }
    }

    private readonly IEventBusApiClient _eventBusApiClient;
    private readonly IExperimentService _experimentService;
    private readonly ILogger<PresenceEventSender> _logger;
    private readonly System.Diagnostics.Metrics.Counter<long> _sentHeartbeatsCount;
    private readonly System.Diagnostics.Metrics.Counter<long> _heartbeatSendErrorsCount;
}
