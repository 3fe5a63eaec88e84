using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using TelnoVik.Talk.Common.Host.BackgroundService;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Server.Configuration;
using TelnoVik.Talk.Whiteboards.Server.Entities;
using TelnoVik.Talk.Whiteboards.Server.Helpers;
using TelnoVik.Talk.Whiteboards.Server.Pools;

namespace TelnoVik.Talk.Whiteboards.Server.Sender;

/// <summary>
/// Background service that drains the sender buffer on a fixed interval, queues lasting changes for
/// storage and pushes every change to connected clients.
/// </summary>
public class WhiteboardUpdateSender : StopDependsBackgroundService
{
    public WhiteboardUpdateSender(
        IWhiteboardsServerFactory whiteboardsServerFactory,
        IWhiteboardUpdateSenderBuffer whiteboardUpdateSenderBuffer,
        IWhiteboardUpdatePool whiteboardUpdatePool,
        WhiteboardSenderConfiguration configuration,
        ITelemetryMetricsService telemetryMetricsService,
        ILogger<WhiteboardUpdateSender> logger)
    {
        _whiteboardsServerFactory = whiteboardsServerFactory;
        _whiteboardUpdateSenderBuffer = whiteboardUpdateSenderBuffer;
        _whiteboardUpdatePool = whiteboardUpdatePool;
        _configuration = configuration;
        _telemetryMetricsService = telemetryMetricsService;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _updateTimer = new PeriodicTimer(_configuration.SendInterval);
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // A tick missed while a send is still running is not replayed; the timer delivers
                // at most one pending tick, so slow iterations never stack up.
                await _updateTimer.WaitForNextTickAsync(stoppingToken);
                await SendUpdatesInternal();
            }
            catch (OperationCanceledException)
            {
                // Cancellation only ends the loop; any other error is logged and the next tick
                // tries again, so one bad batch never stops the service.
                break;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Произошла ошибка при отправке изменений в досках");
            }
        }

        _logger.LogInformation("Остановка WhiteboardUpdateSender. Выполняем форсированную отправку сообщений");
        // Final flush after the loop so updates buffered since the last tick still go out during
        // shutdown.
        await SendUpdatesInternal();
    }

    private async Task SendUpdatesInternal()
    {
        var updateGroups = _whiteboardUpdateSenderBuffer.Receive();
        // An empty buffer skips the timing and metrics, so idle ticks report nothing.
        if (!updateGroups.Any())
            return;

        var telemetryCollector = new UpdateSenderTelemetryCollector();
        using (telemetryCollector.Measure(WhiteboardUpdateSenderTimer.IterationTime)) // Время отправки сообщений (без ожидания на таймере). Крутилка
            await SendUpdatesInternal(updateGroups, telemetryCollector);

        _telemetryMetricsService.Send(telemetryCollector.ToMetrics().ToArray());
    }

    /// <summary>
    /// Merges the drained groups per board in arrival order, builds one storage package and then
    /// sends the merged groups to clients.
    /// </summary>
    private async Task SendUpdatesInternal(IEnumerable<WhiteboardUpdateGroup> updateGroups, UpdateSenderTelemetryCollector telemetryCollector)
    {
        var package = new WhiteboardUpdatePackage();
        var updateGroupsToSend = new Dictionary<WhiteboardKey, IList<WhiteboardUpdateGroup>>();
        foreach (var updateGroup in updateGroups)
        {
            var whiteboardKey = new WhiteboardKey(updateGroup.DomainId, updateGroup.BoardId);
            telemetryCollector.Add(WhiteboardUpdateSenderCounter.ReceivedUpdateGroups, 1);
            telemetryCollector.Add(WhiteboardUpdateSenderCounter.Updates, updateGroup.Update.Count);

            UpdatePackage(package, whiteboardKey, updateGroup);
            UpdateSendToClientGroups(updateGroupsToSend, whiteboardKey, updateGroup);
        }

        // Для порядка
        // 1) Добавляем изменения в пакет
        // 2) Отправляем изменения в пакет на persistent
        // 3) Если не успели достать из пакета - отправляем сразу в сокеты.
        if (package.Groups.Count != 0)
            _whiteboardUpdatePool.AddPackage(package);

        // The package is handed to the pool before sockets are written, so stored and pooled state
        // already holds these changes when clients receive them.
        await SendToClients(telemetryCollector, updateGroupsToSend);
    }

    /// <summary>
    /// Appends to the last group of the board until SendUpdateGroupSize would be exceeded, then
    /// starts a new group. With size 100, groups of 60 and 50 stay apart (110 &gt; 100), while 60
    /// and 40 merge.
    /// </summary>
    private void UpdateSendToClientGroups(
        Dictionary<WhiteboardKey, IList<WhiteboardUpdateGroup>> updateGroups,
        WhiteboardKey whiteboardKey,
        WhiteboardUpdateGroup addedUpdateGroup)
    {
        if (updateGroups.TryGetValue(whiteboardKey, out var foundedUpdateGroups) && foundedUpdateGroups.Count > 0)
        {
            var lastFoundUpdateGroup = foundedUpdateGroups[^1];
            // Ограничение отправки на максимальную пачку. Весь urlencode шлем на 8МБ, т.е. чанки должны быть чуть меньше
            if (_configuration.SendUpdateGroupSize < lastFoundUpdateGroup.Update.Count + addedUpdateGroup.Update.Count)
            {
                // Создаем новую группу, пуша update-группу в конец
                foundedUpdateGroups.Add(
                    new WhiteboardUpdateGroup(whiteboardKey.DomainId, addedUpdateGroup.SessionId, whiteboardKey.BoardId, addedUpdateGroup.Update));
                return;
            }

            // Если sessionId не совпадают, то удаляем sessionId из группы. отправим инфу сразу во все сессии
            if (lastFoundUpdateGroup.SessionId != addedUpdateGroup.SessionId)
            {
                // A group holding changes from more than one session loses its session id and is
                // sent to every session.
                lastFoundUpdateGroup.SessionId = null;
            }

            lastFoundUpdateGroup.Update.AddRange(addedUpdateGroup.Update);
            return;
        }

        // группы еще нет. добавляем через префикс
        updateGroups[whiteboardKey] = new List<WhiteboardUpdateGroup> { PrepareUpdateGroup(whiteboardKey, addedUpdateGroup.SessionId, addedUpdateGroup.Update) };
    }

    /// <summary>
    /// Adds only persistent updates to the storage package, one group per board, with no session
    /// id.
    /// </summary>
    private static void UpdatePackage(WhiteboardUpdatePackage package, WhiteboardKey whiteboardKey, WhiteboardUpdateGroup addedUpdateGroup)
    {
        var persistentUpdates = addedUpdateGroup.Update.Where(u => u.IsPersistent());
        // IReadOnlyCollection тоже не помог :(
        if (persistentUpdates.TryGetNonEnumeratedCount(out var count) && count == 0)
            return;

        // Если польщователь не добавил свою группу в пакет, то возможно другие пользователи добавили им в группу, идем по references им
        // Нет проблемы с многопоточностью в этом блоке. Персистентная отправка будет из одного потока. А все пуши в pool только из этого класса и только в одном потоке
        if (package.Groups.TryGetValue(whiteboardKey, out var foundedUpdateGroup))
        {
            // Добавляем updates в найденный пакет. Не хотим заводить записи повторно
            // references можно, т.к. не мутируются в будущем
            foundedUpdateGroup.Update.AddRange(persistentUpdates);
            return;
        }

        // group еще нет в пакете. Добавляем через префикс
        package.Groups[whiteboardKey] = PrepareUpdateGroup(whiteboardKey, null, persistentUpdates);
    }

    private static WhiteboardUpdateGroup PrepareUpdateGroup(WhiteboardKey whiteboardKey, string? sessionId, IEnumerable<WhiteboardPropertyBase> updates)
    {
        // ToList materialises the updates, so the group owns its list even when given a lazy
        // filter.
        return new WhiteboardUpdateGroup(whiteboardKey.DomainId, sessionId, whiteboardKey.BoardId, updates.ToList());
    }

    private async Task SendToClients(UpdateSenderTelemetryCollector telemetryCollector, Dictionary<WhiteboardKey, IList<WhiteboardUpdateGroup>> updateGroups)
    {
        using (telemetryCollector.Measure(WhiteboardUpdateSenderTimer.SendUpdatePackageTime))
            foreach (var updateGroup in updateGroups.SelectMany(groupList => groupList.Value))
            {
                await SendToClients(updateGroup);

                telemetryCollector.Add(WhiteboardUpdateSenderCounter.SentUpdateGroups, 1);
            }
    }

    private async Task SendToClients(WhiteboardUpdateGroup updateGroup)
    {
        var servers = _whiteboardsServerFactory.GetServers(updateGroup.DomainId, updateGroup.BoardId);

        foreach (var server in servers)
        {
            // Each server gets its own wrapper carrying its link key, while the update list itself
            // is shared among them.
            var prepared = new WhiteboardUpdateGroup(server.WhiteboardLinkKey, updateGroup.Update);
            await server.Send("board_update", prepared, senderSessionId: updateGroup.SessionId);
        }
    }

    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory;
    private PeriodicTimer _updateTimer;
    private readonly IWhiteboardUpdateSenderBuffer _whiteboardUpdateSenderBuffer;
    private readonly IWhiteboardUpdatePool _whiteboardUpdatePool;
    private readonly WhiteboardSenderConfiguration _configuration;
    private readonly ITelemetryMetricsService _telemetryMetricsService;
    private readonly ILogger<WhiteboardUpdateSender> _logger;
}
