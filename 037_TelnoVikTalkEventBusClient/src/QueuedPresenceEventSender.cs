/*
 * Buffers presence events in a concurrent queue and sends them to the event bus in batches. The
 * enqueue methods only append to the queue. A one-second timer starts FlushAsync, which takes up
 * to 3,000 events, keeps the latest event per domain/user/device/room key, drops domains whose
 * experiment check is off, and posts the rest in chunks of 1,000. A semaphore allows one flush at
 * a time, and an overlapping tick skips its run. Disposal stops the timer, waits for a running
 * flush, then flushes once more before marking the instance disposed.
 */
using System.Collections.Concurrent;
using System.Diagnostics.Metrics;

using Microsoft.Extensions.Logging;

using Talk.Platform.Client.Common.Entities;
using Talk.Platform.EventBus.Api.Client;
using Talk.Platform.EventBus.Api.Models;
using Talk.Platform.EventBus.Api.Models.Presence;

using TelnoVik.Talk.Experiments.Services;
using TelnoVik.Talk.EventBus.Client.Extensions;
using TelnoVik.Talk.TelemetryMetrics;

namespace TelnoVik.Talk.EventBus.Client;

public class QueuedPresenceEventSender : IAsyncDisposable, IQueuedPresenceEventSender
{
    public QueuedPresenceEventSender(
        IEventBusApiClient eventBusApiClient,
        IExperimentService experimentService,
        TelemetryInstrumentation telemetryInstrumentation,
        ITalkMeterFactory talkMeterFactory,
        ILogger<QueuedPresenceEventSender> logger)
    {
        _eventBusApiClient = eventBusApiClient;
        _experimentService = experimentService;
        _telemetryInstrumentation = telemetryInstrumentation;
        _logger = logger;
        // Wraps the prepare and send steps so their elapsed time goes into the two duration
        // histograms; processor time is not measured.
        _operationTimer = new OperationTimer(logger, measureProcessorTime: false);
        // Ticking starts as soon as the constructor runs: first after one second, then every
        // second. Callbacks run on thread-pool threads and may overlap, which the flush lock
        // handles.
        _flushTimer = new Timer(
            new TimerCallback(OnFlushTimer),
            state: null,
            dueTime: FlushInterval,
            period: FlushInterval);
        _eventsToSendCount = talkMeterFactory.CreateCounter<long>(name: "presence_events_to_send_count", description: "Количество событий смены статуса, готовых к отправке");
        _sentEventsCount = talkMeterFactory.CreateCounter<long>(name: "presence_events_sent_count", description: "Количество отправленных событий смены статуса");
        _prepareDuration = talkMeterFactory.CreateHistogram<long>(name: "presence_events_prepare_duration", description: "Длительность подготовки запросов событий присутствия, мс");
        _sendDuration = talkMeterFactory.CreateHistogram<long>(name: "presence_events_send_duration", description: "Длительность отправки запросов событий присутствия, мс");
        _sendErrorsCount = talkMeterFactory.CreateCounter<long>(name: "presence_events_send_errors_count", description: "Количество ошибок при отправке батчей событий присутствия");
    }

    public void EnqueueOnline(string domainId, string userId, string deviceId)
    {
        // Events enqueued after disposal are dropped, because a disposed instance never flushes
        // again.
        if (_disposed)
            return;

        _queue.Enqueue(new PresenceStatusEvent(domainId, userId, EventType: PresenceEvent.Online, deviceId));
    }

    public void EnqueueOffline(string domainId, string userId, string deviceId)
    {
        if (_disposed)
            return;

        _queue.Enqueue(new PresenceStatusEvent(domainId, userId, EventType: PresenceEvent.Offline, deviceId));
    }

    public void EnqueueRoomEvent(string domainId, string userId, PresenceEvent eventType, string roomName)
    {
        if (_disposed)
            return;

        // Room events have no device id, so they are keyed by room name with DeviceId null.
        _queue.Enqueue(new PresenceStatusEvent(domainId, userId, eventType, RoomName: roomName));
    }

    private void OnFlushTimer(object state)
    {
        // The returned task is not awaited, so the callback returns at once while the flush
        // continues asynchronously.
        FlushAsync();
    }

    private async Task FlushAsync()
    {
        if (_disposed)
            return;

        // With a zero timeout, a tick that finds another flush running returns at once instead of
        // waiting, and its events are left for the next tick.
        if (!await _flushLock.WaitAsync(0))
            return;

        try
        {
            // Preparation errors come back as an empty list, which ends this flush without
            // sending. Events already dequeued in that attempt are not put back.
            var batch = await _operationTimer.MeasureTime(async () => await PreparePresenceUpdateRequestsSafe(), "PreparePresenceEvents", _prepareDuration);
            if (batch.Count == 0)
                return;

            using var rootActivity = _telemetryInstrumentation.StartRootActivity(nameof(FlushAsync));

            _logger.LogInformation("Отправка {count} событий", batch.Count);

            _eventsToSendCount.Add(batch.Count);

            // For example, 2,500 requests give chunks of 1,000, 1,000 and 500, sent one after
            // another. A failed chunk does not stop the chunks after it.
            var chunks = batch.Chunk(BatchSize);
            foreach (var chunk in chunks)
            {
                await _operationTimer.MeasureTime(async () => await SendPresenceUpdates(chunk), nameof(SendPresenceUpdates), _sendDuration);
            }
        }
        finally
        {
            // Releasing in finally frees the lock for later ticks even when something after
            // acquisition throws.
            _flushLock.Release();
        }
    }

    private async Task<List<StateUpdateRequest<PresenceStatusStateUpdatePayload>>> PreparePresenceUpdateRequestsSafe()
    {
        try
        {
            return await PreparePresenceUpdateRequests();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка при подготовке статусов присутствия для отправки в EventBus");
            return [];
        }
    }

    /// <summary>
    /// Never throws to its caller. An unsuccessful response or an exception counts as one error for
    /// the chunk, and the sent counter grows only on success.
    /// </summary>
    private async Task SendPresenceUpdates(StateUpdateRequest<PresenceStatusStateUpdatePayload>[] chunk)
    {
        var hasError = false;

        try
        {
            var response = await _eventBusApiClient.PostStateUpdate(chunk.ToList());
            if (!response.IsSuccessful)
            {
                hasError = true;
                _logger.LogWarning(
                    "Не удалось отправить батч событий присутствия в EventBus: {statusCode} {statusMessage}",
                    response.StatusCode, response.StatusMessage);
            }
            else
            {
                _sentEventsCount.Add(chunk.Length);
            }
        }
        catch (Exception ex)
        {
            hasError = true;
            _logger.LogError(ex, "Ошибка при отправке батча событий присутствия в EventBus");
        }
        
        if (hasError)
            _sendErrorsCount.Add(1);
    }

    private async Task<List<StateUpdateRequest<PresenceStatusStateUpdatePayload>>> PreparePresenceUpdateRequests()
    {
        // Выгребаем пачку из очереди
        var itemsAll = new List<PresenceStatusEvent>();
        // The index is checked before TryDequeue, so once 3,000 events are taken, no extra event
        // is removed and then discarded.
        for (int i = 0; i < FlushBatchSize && _queue.TryDequeue(out var presenceStatusEvent); i++)
        {
            itemsAll.Add(presenceStatusEvent);
        }

        // Берем последнее событие по каждому сочетанию домен/пользователь/устройство/комната
        if (itemsAll.Count == 0)
            return [];

        // GroupBy keeps queue order within a group, so Last is the most recent event. For example,
        // Online then Offline for the same user and device leaves only Offline, while events for
        // different rooms stay separate.
        var items = itemsAll
            .GroupBy(e => (e.DomainId, e.UserId, e.DeviceId, e.RoomName))
            .Select(g => g.Last())
            .ToList();

        // Проверяем, включена ли отправка событий в EventBus для каждого домена
        var enabledDomains = new HashSet<string>();
        // Each distinct domain gets one experiment check per flush, and the checks run one after
        // another.
        foreach (var domainId in items.Select(e => e.DomainId).Distinct().ToArray())
        {
            if (await _experimentService.IsEnabledSendingPresenceEvents(domainId))
                enabledDomains.Add(domainId);
        }

        // Преобразуем в запросы только для доменов с включенной отправкой
        return [
            .. items
                .Where(e => enabledDomains.Contains(e.DomainId))
                .Select(e => new StateUpdateRequest<PresenceStatusStateUpdatePayload>
                {
                    EventType = EventType.PresenceStatus,
                    DomainId = e.DomainId,
                    UserId = e.UserId,
                    Payload = new PresenceStatusStateUpdatePayload
                    {
                        Event = e.EventType,
                        DeviceId = e.DeviceId,
                        RoomName = e.RoomName
                    }
                })];
    }

    public async ValueTask DisposeAsync()
    {
        // Disposing the timer stops new ticks, but a tick already running may still hold the lock.
        await _flushTimer.DisposeAsync();
        if (!_disposed)
        {
            // Wait for a flush that a timer tick may still be running before the final flush.
            await _flushLock.WaitAsync();
            // The lock is released immediately because waiting only confirms the running flush has
            // ended. The final FlushAsync below must then acquire it with its zero timeout.
            _flushLock.Release();
        }
        // This runs before _disposed is set, since FlushAsync returns at once on a disposed
        // instance. It drains at most 3,000 events in a single pass.
        await FlushAsync(); // Отправляем все накопившиеся события
        
        if (_disposed)
            return;

        // Setting the flag after the final flush means enqueue calls arriving later are ignored,
        // and a repeated DisposeAsync does nothing past this check.
        _disposed = true;
        _flushLock.Dispose();
    }

    /// <summary>
    /// DeviceId and RoomName are optional, so one record shape covers both device status events and
    /// room events.
    /// </summary>
    private record PresenceStatusEvent(
        string DomainId,
        string UserId,
        PresenceEvent EventType,
        string? DeviceId = null,
        string? RoomName = null);

    private readonly IEventBusApiClient _eventBusApiClient;
    private readonly IExperimentService _experimentService;
    private readonly TelemetryInstrumentation _telemetryInstrumentation;
    private readonly ILogger<QueuedPresenceEventSender> _logger;
    private readonly Timer _flushTimer;
    /// <summary>
    /// The field is volatile so enqueue and flush threads see the flag set by DisposeAsync without
    /// taking a lock.
    /// </summary>
    private volatile bool _disposed;

    private readonly ConcurrentQueue<PresenceStatusEvent> _queue = new();
    private readonly Counter<long> _eventsToSendCount;
    private readonly Counter<long> _sentEventsCount;
    private readonly Histogram<long> _prepareDuration;
    private readonly Histogram<long> _sendDuration;
    private readonly Counter<long> _sendErrorsCount;

    private static readonly TimeSpan FlushInterval = TimeSpan.FromSeconds(1);
    private const int BatchSize = 1_000; // макс размер батча PostStateUpdate 
    /// <summary>
    /// This caps the work done per tick. With a one-second interval, at most 3,000 events leave the
    /// queue each second, and the rest wait in order.
    /// </summary>
    private const int FlushBatchSize = 3_000; // макс размер батча для выгребания из очереди

    private readonly SemaphoreSlim _flushLock = new(1, 1);
    private readonly OperationTimer _operationTimer;
}
