/*
 * Answers whether a room is a stream by loading it from the room service through an in-memory
 * cache, keyed by domain and room name, with a one-minute period.
 */
using System;
using System.Threading.Tasks;
using TelnoVik.Talk.DistributedCache.Abstractions;
using Kontur.Utilities.Convertions.Time;
using TelnoVik.Talk.Rooms.Services;

namespace TelnoVik.Talk.Dlp.EventsProducers.Cache;

public sealed class RoomsCache : IRoomsCache
{
    public RoomsCache(ITalkInMemoryCache cache, IRoomGetService roomGetService)
    {
        this.cache = cache;
        this.roomGetService = roomGetService;
        _cachePeriod = 1.Minutes();
    }

    public async Task<RoomCacheEntry> Get(string domainId, string roomName)
    {
        // Example: domain "d1" and room "hall" give the key "dlp.roomName.d1-hall".
        var cacheKey = $"dlp.roomName.{domainId}-{roomName}";
        return await cache.GetOrCreate(
            cacheKey,
            async _ =>
            {
                var room = await roomGetService.GetByName(domainId, roomName);
                // A missing room is stored as not a stream, so this factory returns an entry
                // rather than null.
                return room == null
                    ? new RoomCacheEntry(false)
                    : new RoomCacheEntry(room.IsStream);
            }, _cachePeriod);
    }

    private readonly ITalkInMemoryCache cache;
    private readonly IRoomGetService roomGetService;
    private readonly TimeSpan _cachePeriod;
}

public record RoomCacheEntry(bool IsStream);
