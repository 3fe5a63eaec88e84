/*
 * Holds whiteboard elements in memory, one cache item per board key, and loads a board's elements
 * from the repository the first time a merge needs it. Merge snapshots become per-element
 * modifications through GetModifications, and ApplyModifications applies them to the matching
 * cache items in parallel chunks. The cache dictionary is shared by every method and is read by
 * the telemetry gauges each time they are collected.
 */
using System.Collections.Concurrent;
using System.Diagnostics.Metrics;

using Backyard.Data.Extensions;

using Microsoft.Extensions.Options;

using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Repositories;
using TelnoVik.Talk.Whiteboards.Server.Configuration;

namespace TelnoVik.Talk.Whiteboards.Server.Cache;

public class WhiteboardCache : IWhiteboardCache
{
    public WhiteboardCache(IWhiteboardElementsRepository whiteboardElementsRepository, WhiteboardHostConfiguration configuration, ITalkMeterFactory talkMeterFactory)
    {
        _whiteboardElementsRepository = whiteboardElementsRepository;
        _configuration = configuration;
        // Parallelism is capped at the processor count. Each worker handles one chunk of
        // modifications at a time.
        _applyModificationsParallelOptions = new ParallelOptions
            {
                MaxDegreeOfParallelism = Environment.ProcessorCount
            };

        // The gauges are callbacks, so they read the dictionary's current contents at each
        // collection rather than when they are registered.
        talkMeterFactory.CreateObservableGauge(
            "cached_boards_count",
            () => (long)_cache.Values.Count,
            description: "Число досок в кэше");
        talkMeterFactory.CreateObservableGauge(
            "cached_boards_added_elements_count",
            () => _cache.Values.Select(item => new Measurement<long>(item.AddedElementsCount, item.TelemetryTags)),
            description: "Добавлено новых элементов с момента загрузки доски в кэш");
        talkMeterFactory.CreateObservableGauge(
            "cached_boards_updated_properties_count",
            () => _cache.Values.Select(item => new Measurement<long>(item.UpdatedPropertiesCount, item.TelemetryTags)),
            description: "Изменено свойств существующих элементов с момента загрузки доски в кэш");
    }

    /// <summary>
    /// This check never loads from the repository. On a miss it returns an empty array, not null.
    /// </summary>
    public bool TryGetElements(WhiteboardKey key, out IEnumerable<WhiteboardElement> elements)
    {
        if (_cache.TryGetValue(key, out var cacheItem))
        {
            elements = cacheItem.GetElements();
            return true;
        }

        elements = Array.Empty<WhiteboardElement>();
        return false;
    }

    public bool CheckLimitExceeded(WhiteboardKey key, IEnumerable<WhiteboardPropertyBase> properties)
    {
        // A board that is not cached always reports false, so the soft limit is checked only for
        // boards already loaded.
        return _cache.TryGetValue(key, out var cacheItem) && cacheItem.ExceedLimits(_configuration.SoftElementsPerBoardLimit, properties);
    }

    public IEnumerable<WhiteboardCacheItem> GetCacheItems()
    {
        return _cache.Values;
    }

    public bool TryRemoveCacheItem(WhiteboardKey key)
    {
        return _cache.TryRemove(key, out _);
    }

    public bool TryAddElements(WhiteboardKey key, IEnumerable<WhiteboardElement> elements)
    {
        // This returns false and leaves the existing item untouched if the key is already cached.
        return _cache.TryAdd(key, new WhiteboardCacheItem(key, elements));
    }

    /// <summary>
    /// Enumeration is lazy, so each board is loaded only when the iteration reaches it in the
    /// snapshot.
    /// </summary>
    public async IAsyncEnumerable<IWhiteboardCacheApplicableElementModification> GetModifications(WhiteboardsMergeSnapshot snapshot)
    {
        foreach (var (key, board) in snapshot)
        {
            var cacheItem = await GetOrSyncInitCacheItem(key);
            foreach (var (elementId, element) in board)
            {
                var elementKey = new WhiteboardElementKey(key, elementId);
                foreach (var modification in cacheItem.GetModifications(elementKey, element.Properties))
                    yield return modification;
            }
        }
    }

    public async Task ApplyModifications(IEnumerable<IWhiteboardCacheApplicableElementModification> modifications)
    {
        // For example, 2500 modifications split into chunks of 1000, 1000 and 500, and the chunks
        // run concurrently. Modifications for the same board can therefore reach ApplyModification
        // from different threads.
        await Parallel.ForEachAsync(
            modifications.Chunk(1000),
            _applyModificationsParallelOptions,
            async (chunk, _) =>
            {
                foreach (var modification in chunk)
                {
                    var cacheItem = await GetOrSyncInitCacheItem(modification.ElementKey.BoardKey);
                    cacheItem.ApplyModification(modification);
                }
            });
    }

    /// <summary>
    /// On a miss, the repository is queried for all elements with this board key. If two callers
    /// miss at the same time, both query, but GetOrAdd keeps only the first stored item and returns
    /// it to both.
    /// </summary>
    private async ValueTask<WhiteboardCacheItem> GetOrSyncInitCacheItem(WhiteboardKey key)
    {
        if (_cache.TryGetValue(key, out var value))
            return value;

        var elements = await _whiteboardElementsRepository.GetAll().Where(elem => elem.BoardKey == key).ToListAsync();

        return _cache.GetOrAdd(key, _ => new WhiteboardCacheItem(key, elements));
    }

    private readonly IWhiteboardElementsRepository _whiteboardElementsRepository;
    private readonly WhiteboardHostConfiguration _configuration;
    private readonly ParallelOptions _applyModificationsParallelOptions;
    private readonly ConcurrentDictionary<WhiteboardKey, WhiteboardCacheItem> _cache = new();
}
