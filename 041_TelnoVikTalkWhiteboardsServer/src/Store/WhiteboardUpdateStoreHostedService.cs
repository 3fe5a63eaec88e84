/*
 * Periodically drains whiteboard update packages from the shared pool and merges them per board,
 * object and property name into one snapshot. The cache turns that snapshot into modifications,
 * which are written to the database and then to the cache, retrying every MongoException after a
 * one-second pause. Board ids touched by each store pass are buffered, and a second periodic task
 * writes them as the boards' modified date. When either loop ends through cancellation, one final
 * store and one date update run. Each store pass records timings and counts in a fresh telemetry
 * collector and sends them at the end.
 */
using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Common.Host.BackgroundService;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Server.Cache;
using TelnoVik.Talk.Whiteboards.Server.Configuration;
using TelnoVik.Talk.Whiteboards.Server.Entities;
using TelnoVik.Talk.Whiteboards.Server.Pools;
using TelnoVik.Talk.Whiteboards.Services;

namespace TelnoVik.Talk.Whiteboards.Server.Store;

public partial class WhiteboardUpdateStoreHostedService : StopDependsBackgroundService
{
    public WhiteboardUpdateStoreHostedService(
        IWhiteboardElementService whiteboardElementService,
        IWhiteboardsService whiteboardsService,
        IWhiteboardUpdatePool whiteboardUpdatePool,
        IWhiteboardCache whiteboardCache,
        WhiteboardUpdateStoreHostedServiceConfiguration configuration,
        ITelemetryMetricsService telemetryMetricsService,
        ILogger<WhiteboardUpdateStoreHostedService> logger
        )
    {
        _whiteboardElementService = whiteboardElementService;
        _whiteboardsService = whiteboardsService;
        _whiteboardUpdatePool = whiteboardUpdatePool;
        _whiteboardCache = whiteboardCache;
        _configuration = configuration;
        _telemetryMetricsService = telemetryMetricsService;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            // Store runs every BulkInterval and the date update every UpdateModifiedDateInterval,
            // and both stop on the same token.
            var storeTask = global::Talk.Platform.Common.Extensions.TaskExtensions.RunPeriodicTask(Store, _configuration.BulkInterval, stoppingToken);
            var updateBoardsModifiedDateTask = global::Talk.Platform.Common.Extensions.TaskExtensions.RunPeriodicTask(UpdateBoardsModifiedDate, _configuration.UpdateModifiedDateInterval, stoppingToken);
            // WhenAny yields whichever task finishes first, and the second await rethrows its
            // exception. Only OperationCanceledException is swallowed; any other exception leaves
            // ExecuteAsync before the final flush below.
            await await Task.WhenAny(storeTask, updateBoardsModifiedDateTask);
        }
        catch (OperationCanceledException)
        {
            // ignore
        }

        _logger.LogInformation("Остановка WhiteboardUpdateStoreHostedService. Выполняем форсированное сохранение данных в БД");
        // Store runs before the date update so that the board ids it buffers are included in this
        // final date write.
        await Store();
        await UpdateBoardsModifiedDate();
    }

    private async Task Store()
    {
        // Ticks with an empty pool create no collector and send no metrics.
        if (!_whiteboardUpdatePool.GetPackages().Any())
            return;

        var telemetryCollector = new UpdateStoreTelemetryCollector();
        using (telemetryCollector.Measure(WhiteboardUpdateStoreTimer.IterationTime))
        {
            await StoreInternal(telemetryCollector);
        }

        _telemetryMetricsService.Send([.. telemetryCollector.ToMetrics()]);
    }

    private async Task StoreInternal(UpdateStoreTelemetryCollector telemetryCollector)
    {
        // Packages are captured here and removed from the pool only after the write returns, so
        // packages added during the write stay for the next pass.
        var mergedSnapshot = Merge(telemetryCollector, out var appliedPackages);

        // With nothing merged, this returns before any board ids are buffered or any packages are
        // removed.
        if (mergedSnapshot.IsEmpty())
            return;

        // The lock is needed because UpdateBoardsModifiedDate swaps this set out on its own
        // schedule.
        lock (_updatedBoardKeysBufferLock)
        {
            foreach (var key in mergedSnapshot.Select(kvp => kvp.Key))
            {
                _updatedBoardKeysBuffer.Add(key.BoardId);
            }
        }

        await StoreInternal(telemetryCollector, mergedSnapshot);

        foreach (var package in appliedPackages)
            _whiteboardUpdatePool.RemovePackage(package);
        telemetryCollector.Add(WhiteboardUpdateStoreCounter.AppliedPackages, appliedPackages.Count);
    }

    /// <summary>
    /// Walks every package in the pool and every group inside each package. Each package is
    /// recorded in appliedPackages, including one that has no groups.
    /// </summary>
    private WhiteboardsMergeSnapshot Merge(UpdateStoreTelemetryCollector telemetryCollector, out List<WhiteboardUpdatePackage> appliedPackages)
    {
        using var _ = telemetryCollector.Measure(WhiteboardUpdateStoreTimer.MergeTime);

        appliedPackages = [];
        var mergedSnapshot = new WhiteboardsMergeSnapshot();
        foreach (var package in _whiteboardUpdatePool.GetPackages())
        {
            foreach (var group in package.Groups)
            {
                MergeGroup(mergedSnapshot, group.Value);
            }

            appliedPackages.Add(package);
        }

        return mergedSnapshot;
    }

    private void MergeGroup(WhiteboardsMergeSnapshot mergedSnapshot, WhiteboardUpdateGroup updateGroup)
    {
        foreach (var update in updateGroup.Update)
        {
            // Single properties go straight into their snapshot slot, and group properties go
            // through MergeGroupProperty. Any other type is logged and thrown, which aborts this
            // pass before anything is written or removed from the pool.
            switch (update)
            {
                case WhiteboardSingleProperty singleProperty:
                    MergeSingleProperty(mergedSnapshot, updateGroup.DomainId, updateGroup.BoardId, singleProperty);
                    break;
                case WhiteboardGroupProperty groupProperty:
                    MergeGroupProperty(mergedSnapshot, updateGroup.DomainId, updateGroup.BoardId, groupProperty);
                    break;

                default:
                    _logger.LogError("Неизвестный тип свойства объекта {type}", update.GetType().FullName);
                    throw new ArgumentException("Неизвестный тип свойства объекта {type}", update.GetType().FullName);
            }
        }
    }

    private static void MergeSingleProperty(WhiteboardsMergeSnapshot mergeSnapshots, string domainId, string boardId, WhiteboardSingleProperty applicableProperty)
    {
        var whiteboardKey = new WhiteboardKey(domainId, boardId);
        // The snapshot is nested by board key, then object id, then property name. For example,
        // two updates of property "x" on object 5 of one board go to the same slot.
        mergeSnapshots.GetOrAdd(whiteboardKey).GetOrAdd(applicableProperty.ObjId).Add(applicableProperty.Name, applicableProperty);
    }

    private async Task StoreInternal(UpdateStoreTelemetryCollector telemetryCollector, WhiteboardsMergeSnapshot mergedSnapshot)
    {
        // The cache turns the merged snapshot into concrete inserts and property updates. An empty
        // list means there is nothing to write.
        var modifications = await GetModifications(mergedSnapshot);

        if (modifications.Count == 0)
            return;

        using var _ = telemetryCollector.Measure(WhiteboardUpdateStoreTimer.ApplyModificationsTotalTime);

        // There is no retry limit. Each MongoException is logged, counted under errors_count and
        // followed by a one-second pause, while any other exception propagates. The store pass,
        // and therefore the pool, waits until the write succeeds.
        while (true)
        {
            try
            {
                await ApplyModifications(telemetryCollector, modifications);
                return;
            }
            catch (MongoException ex)
            {
                _logger.LogError(ex, "Произошла ошибка во время сохранения элементов доски в базу данных");
                telemetryCollector.Add(WhiteboardUpdateStoreCounter.ErrorsCount, 1);
                await Task.Delay(_dbErrorTimeout);
            }
        }
    }

    private async Task ApplyModifications(UpdateStoreTelemetryCollector telemetryCollector, IList<IWhiteboardCacheApplicableElementModification> modifications)
    {
        // The database is written before the cache, and both writes sit inside the caller's retry
        // loop, so a retry repeats both steps.
        using (telemetryCollector.Measure(WhiteboardUpdateStoreTimer.ApplyModificationsIntoDbTime))
        {
            await _whiteboardElementService.ApplyModifications(modifications);
        }

        using (telemetryCollector.Measure(WhiteboardUpdateStoreTimer.ApplyModificationsIntoCacheTime))
        {
            await _whiteboardCache.ApplyModifications(modifications);
        }

        // AppliedModifications counts every item. The other two counters count only inserts and
        // property updates, so any other modification type appears only in the total.
        telemetryCollector.Add(WhiteboardUpdateStoreCounter.AppliedModifications, modifications.Count());
        telemetryCollector.Add(WhiteboardUpdateStoreCounter.InsertedElements, modifications.OfType<WhiteboardElementInsert>().Count());
        telemetryCollector.Add(WhiteboardUpdateStoreCounter.UpdatedProperties, modifications.OfType<WhiteboardElementPropertyUpdate>().Count());
    }

    private async Task<IList<IWhiteboardCacheApplicableElementModification>> GetModifications(WhiteboardsMergeSnapshot mergedSnapshot)
    {
        return await _whiteboardCache
                     .GetModifications(mergedSnapshot)
                     .ToListAsync();
    }

    private async Task UpdateBoardsModifiedDate()
    {
        // The buffer is swapped under the lock rather than copied. Store keeps adding ids to the
        // new empty set, while this method works on the old set without holding the lock.
        HashSet<string> boundsModifiedDateToUpdate;
        lock (_updatedBoardKeysBufferLock)
        {
            boundsModifiedDateToUpdate = _updatedBoardKeysBuffer;
            _updatedBoardKeysBuffer = [];
        }

        // All buffered ids get the same UTC timestamp in one call. On a MongoException the error
        // is logged and those ids are not put back into the buffer.
        if (boundsModifiedDateToUpdate.Count > 0)
        {
            try
            {
                await _whiteboardsService.SetModifiedDate(boundsModifiedDateToUpdate, DateTime.UtcNow);
            }
            catch (MongoException ex)
            {
                _logger.LogError(ex, "Произошла ошибка во время обновления даты изменения досок в базе данных");
            }
        }
    }

    private readonly IWhiteboardElementService _whiteboardElementService;
    private readonly IWhiteboardsService _whiteboardsService;
    private readonly IWhiteboardUpdatePool _whiteboardUpdatePool;
    private readonly IWhiteboardCache _whiteboardCache;
    private readonly WhiteboardUpdateStoreHostedServiceConfiguration _configuration;
    private readonly ITelemetryMetricsService _telemetryMetricsService;
    private readonly ILogger<WhiteboardUpdateStoreHostedService> _logger;
    /// <summary>
    /// Pause between retries of a failed database write.
    /// </summary>
    private readonly TimeSpan _dbErrorTimeout = TimeSpan.FromSeconds(1);

    private readonly object _updatedBoardKeysBufferLock = new();
    /// <summary>
    /// Not readonly because UpdateBoardsModifiedDate replaces it. It is read, added to and replaced
    /// only under _updatedBoardKeysBufferLock.
    /// </summary>
    private HashSet<string> _updatedBoardKeysBuffer = [];
}
