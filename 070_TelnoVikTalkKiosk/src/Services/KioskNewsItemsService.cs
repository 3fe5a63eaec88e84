/*
 * Creates kiosk news items and reads them back per domain in ascending timestamp order. A caller
 * can poll for items newer than the last timestamp it has seen, and can use GetLastTimestamp to
 * find where a domain's feed currently ends. All storage goes through the injected repository.
 */
using MongoDB.Driver;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Services;

public class KioskNewsItemsService : IKioskNewsItemsService
{
    public KioskNewsItemsService(IKioskNewsItemsRepository repository)
    {
        _repository = repository;
    }

    public async Task<KioskNewsItem> Create(string domainId, string kioskId, KioskNewsType type, string? comment = null)
    {
        var kioskNews = new KioskNewsItem(domainId, kioskId, type, comment);
        await _repository.AddAsync(kioskNews);
        return kioskNews;
    }

    /// <summary>
    /// Returns at most limit items whose Timestamp is strictly greater than the given one, oldest
    /// first. For example, with timestamp 100 an item at 100 is skipped and one at 101 is returned,
    /// so passing the last seen timestamp yields only newer items.
    /// </summary>
    public async Task<IReadOnlyCollection<KioskNewsItem>> Get(string domainId, long timestamp, KioskNewsType[]? types, int limit)
    {
        var builder = Builders<KioskNewsItem>.Filter;
        var filter = builder.Eq(x => x.DomainId, domainId)
                     & builder.Gt(x => x.Timestamp, timestamp);

        // A null or empty types array means no type filter at all. Duplicate types are removed
        // before building the In clause.
        if (types is {Length: > 0})
            filter &= builder.In(x => x.Type, types.Distinct());

        var kiosksNews = await _repository.Find(
            filter,
            new FindOptions<KioskNewsItem>
            {
                Limit = limit,
                Sort = Builders<KioskNewsItem>.Sort.Ascending(x => x.Timestamp),
            });
        return kiosksNews;
    }

    /// <summary>
    /// Sorts descending and takes one item to get the newest timestamp; the result is null when the
    /// domain has no news items.
    /// </summary>
    public async Task<long?> GetLastTimestamp(string domainId)
    {
        var filter = Builders<KioskNewsItem>.Filter.Eq(x => x.DomainId, domainId);
        var lastElement = (await _repository.Find(
            filter,
            new FindOptions<KioskNewsItem>
            {
                Limit = 1,
                Sort = Builders<KioskNewsItem>.Sort.Descending(x => x.Timestamp),
            })).FirstOrDefault();
        return lastElement?.Timestamp;
    }

    private readonly IKioskNewsItemsRepository _repository;
}
