/*
 * Stores and queries kiosk gadgets in a repository backed by MongoDB, scoping most lookups to a
 * user domain and writing changes as targeted field updates rather than whole-document
 * replacements. Single-gadget updates throw when the repository reports failure, while bulk
 * updates only log a warning. Heartbeats are not written immediately: gadgets are queued in a
 * batching processor that periodically stamps LastSyncTime on all queued ids in one bulk update.
 * Bulk status changes load the domain once, update each gadget in memory, send one metric per
 * gadget, then write the new status for all of them together.
 */
using System.Linq.Expressions;

using Backyard.Data;
using Backyard.Data.Extensions;

using Microsoft.Extensions.Logging;

using MongoDB.Bson;
using MongoDB.Driver;

using Talk.Platform.Common;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.Kiosk.Gadget.Exceptions;
using TelnoVik.Talk.Metrics;
using TelnoVik.Talk.Metrics.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;

using Vostok.Commons.Time;

namespace TelnoVik.Talk.Kiosk.Gadget;

public class KioskGadgetService : IKioskGadgetService, IDisposable
{
    /// <summary>
    /// Serves as the fallback page size in Get and also as the number of seconds passed to the
    /// batching processor as its period.
    /// </summary>
    public const int                        DefaultPageSize = 30;
    private readonly IKioskGadgetRepository _kioskGadgetRepository;
    private readonly IUserDomainsService    _userDomainsService;
    private readonly IMetricsService        _metrics;

    /// <summary>
    /// Collects heartbeating gadgets keyed by Id; it calls KioskGadgetBatchUpdateProcess with the
    /// queued entities and is disposed in Dispose.
    /// </summary>
    private readonly DbEntitiesBatchingProcessor<KioskGadget> _kioskGadgetBatching;

    private readonly ILogger<KioskGadgetService> _logger;

    public KioskGadgetService(
        IKioskGadgetRepository kioskGadgetRepository,
        IMetricsService metrics,
        IUserDomainsService userDomainsService,
        ILogger<KioskGadgetService> logger)
    {
        _kioskGadgetRepository = kioskGadgetRepository;
        _metrics               = metrics;
        _userDomainsService    = userDomainsService;

        // DefaultPageSize.Seconds() turns 30 into a 30-second TimeSpan for the batching period.
        _kioskGadgetBatching = new DbEntitiesBatchingProcessor<KioskGadget>(KioskGadgetBatchUpdateProcess, DefaultPageSize.Seconds(), true, logger);

        _logger = logger;
    }

    /// <summary>
    /// Both date bounds are exclusive and optional, and sorting happens before Skip/Take so paging
    /// is stable by CreatedDate; with limit 0 and offset 60 the call returns items 61 to 90.
    /// </summary>
    public async Task<List<KioskGadget>> Get(UserDomain domain, DateTime? fromDate, DateTime? toDate, bool ascendingOrder, int offset, int limit)
    {
        var filter = _kioskGadgetRepository.GetAll()
                                           .Where(g => g.DomainId == domain.Id);

        if (fromDate.HasValue)
            filter = filter.Where(k => k.CreatedDate > fromDate);

        if (toDate.HasValue)
            filter = filter.Where(k => k.CreatedDate < toDate);

        filter = ascendingOrder ? filter.OrderBy(k => k.CreatedDate) : filter.OrderByDescending(k => k.CreatedDate);

        limit = limit > 0 ? limit : DefaultPageSize;

        var kioskGadgets = await filter.Skip(offset).Take(limit).ToListAsync();
        return kioskGadgets;
    }

    public async Task<(List<KioskGadget> Gadgets, bool HaveNextBatch)> GetAllByPage(string offset, int batchSize = 15)
    {
        // 24 zeros is the smallest 24-character hex ObjectId string, so every stored Id compares
        // greater and the first page starts at the beginning.
        if (string.IsNullOrEmpty(offset))
            offset = new string('0', 24);

        // Keyset paging: the caller passes the last Id of the previous page as offset, and
        // ordering by Id keeps pages contiguous.
        var kioskGadgets = await _kioskGadgetRepository.GetAll()
                                                       .OrderBy(k => k.Id)
                                                       .Where(x => x.Id.CompareTo(offset) > 0)
                                                       .Take(batchSize)
                                                       .ToListAsync();

        // The flag only means the page was full; if exactly batchSize gadgets remain, the flag is
        // true and the next call returns an empty list.
        return (kioskGadgets, kioskGadgets.Count == batchSize);
    }

    public async Task<List<KioskGadget>> GetByKioskId(UserDomain domain, string kioskId)
    {
        return await _kioskGadgetRepository.GetAll().Where(x => x.DomainId == domain.Id && x.KioskId == kioskId).ToListAsync();
    }

    public async Task<KioskGadget> EnsureById(UserDomain domain, string id)
    {
        var kioskGadget = await GetById(domain, id);
        if (kioskGadget is null)
            throw new KioskGadgetNotFoundException(id);

        return kioskGadget;
    }

    public async Task<KioskGadget> GetByKey(string key)
    {
        // The search value is lowercased before comparison, so only keys stored in lower case can
        // match.
        return await _kioskGadgetRepository.GetAll().FirstOrDefaultAsync(x => x.Key == key.ToLower());
    }

    public async Task<KioskGadget> GetByToken(string domainId, string token)
    {
        return await _kioskGadgetRepository.GetAll().FirstOrDefaultAsync(x => x.DomainId == domainId && x.Token == token);
    }

    public async Task<KioskGadget> Create(UserDomain domain, KioskGadgetCreateParameters createParameters)
    {
        // Unknown type is rejected before any database query.
        if (createParameters.Type == KioskGadgetType.Unknown)
            throw new KioskGadgetUnknownTypeException(createParameters.KioskId);

        var kioskGadgets = await _kioskGadgetRepository.GetAll().Where(x => x.DomainId == domain.Id && x.KioskId == createParameters.KioskId && x.Type == createParameters.Type).ToListAsync();

        string newTitle;
        // The first gadget of a given kiosk and type gets an empty title; later ones get "#" plus
        // a number, starting at the existing count plus one and incrementing until no existing
        // title matches. With titles "" and "#3", the count 2 gives "#3", which is taken, so "#4"
        // is used.
        if (kioskGadgets.Count == 0)
            newTitle = "";
        else
        {
            var count = kioskGadgets.Count;
            do
            {
                count++;
                newTitle = "#" + count;
            } while (kioskGadgets.Any(x => x.Title == newTitle));
        }

        var kioskGadget = KioskGadget.Create(domain, createParameters.KioskId, IdGenerator.Generate(8).ToLower(), createParameters.Type, newTitle, createParameters.WallpaperKeys);

        await _kioskGadgetRepository.AddAsync(kioskGadget);

        return kioskGadget;
    }

    public async Task<KioskGadget> Update(UserDomain domain, string id, KioskGadgetUpdateParameters updateParameters)
    {
        // The type check runs before the lookup, so an Unknown type fails even for a nonexistent
        // id.
        if (updateParameters.Type == KioskGadgetType.Unknown)
            throw new KioskGadgetUnknownTypeException(id);

        var kioskGadget = await EnsureById(domain, id);
        kioskGadget.Update(updateParameters.Type, updateParameters.Title, updateParameters.WallpaperKeys);

        // Only these three fields are set, so fields changed elsewhere in the stored document are
        // not overwritten; the values come from the entity after its Update method has run.
        var updateDefinition = Builders<KioskGadget>.Update
                                                    .Set(k => k.Type, kioskGadget.Type)
                                                    .Set(k => k.Title, kioskGadget.Title)
                                                    .Set(k => k.WallpaperKeys, kioskGadget.WallpaperKeys);

        await UpdateKioskGadgetFields(kioskGadget.Id, updateDefinition);

        return kioskGadget;
    }

    public async Task Delete(UserDomain domain, string id)
    {
        // Missing gadgets and ids that are not valid ObjectIds are ignored without error.
        var kioskGadget = await GetById(domain, id);
        if (kioskGadget != null)
            await _kioskGadgetRepository.DeleteAsync(kioskGadget);
    }

    public async Task DeleteForKiosk(string kioskId)
    {
        await _kioskGadgetRepository.DeleteAllAsync(g => g.KioskId == kioskId);
    }

    public async Task<KioskGadget> Sync(UserDomain domain, string token, KioskGadgetSyncParameters parameters)
    {
        var kioskGadget = await EnsureByToken(domain.Id, token);

        // LastSyncTime is written from the entity after ModifyForSync, so the stored value is
        // whatever that method leaves on the entity.
        kioskGadget.ModifyForSync(parameters.MachineName, parameters.Version, parameters.FrontVersion);

        var updateDefinition = Builders<KioskGadget>.Update
                                                    .Set(k => k.MachineName, kioskGadget.MachineName)
                                                    .Set(k => k.Version, kioskGadget.Version)
                                                    .Set(k => k.FrontVersion, kioskGadget.FrontVersion)
                                                    .Set(k => k.LastSyncTime, kioskGadget.LastSyncTime);

        await UpdateKioskGadgetFields(kioskGadget.Id, updateDefinition);

        // Adds gadget and kiosk ids to the shared log context so the following log entry carries
        // them.
        LogTopLevelContextScope.Context.Set("gadgetId", kioskGadget.Id).Set("kioskId", kioskGadget.KioskId);

        _logger.LogInformation("Гаджет успешно синхронизирован");

        return kioskGadget;
    }

    public async Task<KioskGadget> Heartbeat(UserDomain domain, string token)
    {
        var kioskGadget = await EnsureByToken(domain.Id, token);

        // No database write happens here; the queued gadget's LastSyncTime is set later by the
        // batch flush, so the returned entity does not reflect the new time.
        _kioskGadgetBatching.AddOrUpdateEntity(kioskGadget.Id, kioskGadget);

        LogTopLevelContextScope.Context.Set("gadgetId", kioskGadget.Id).Set("kioskId", kioskGadget.KioskId);

        _logger.LogInformation("Обновлено время последней активности гаджета");

        return kioskGadget;
    }

    public async Task ChangeStatus(KioskGadget gadget, KioskGadgetStatus status)
    {
        // Skipping an unchanged status avoids a write, which would otherwise throw if the
        // repository reports no update.
        if (gadget.Status == status)
            return;

        gadget.ModifyActivityStatus(status);

        await UpdateKioskGadgetField(gadget.Id, g => g.Status, () => gadget.Status);
    }

    public async Task BlockGadgetsByKiosk(string domainId, string kioskId)
    {
        // Only Active or Unavailable gadgets are blocked; gadgets in other statuses keep their
        // status.
        var kioskGadgets = await _kioskGadgetRepository.GetAll().Where(x => x.DomainId == domainId && x.KioskId == kioskId && (x.Status == KioskGadgetStatus.Active || x.Status == KioskGadgetStatus.Unavailable)).ToListAsync();

        await UpdateKioskGadgetsStatus(kioskGadgets, domainId, KioskGadgetStatus.Blocked);
    }

    public async Task UnblockGadgetsByKiosk(string domainId, string kioskId)
    {
        // Unblocked gadgets become Unavailable rather than Active.
        var kioskGadgets = await _kioskGadgetRepository.GetAll().Where(x => x.DomainId == domainId && x.KioskId == kioskId && x.Status == KioskGadgetStatus.Blocked).ToListAsync();

        await UpdateKioskGadgetsStatus(kioskGadgets, domainId, KioskGadgetStatus.Unavailable);
    }

    public async Task<List<KioskGadget>> FindWithWallpaper(UserDomain domain, string wallpaperKey)
    {
        return await _kioskGadgetRepository.GetAll().Where(x => x.DomainId == domain.Id && x.WallpaperKeys!.Any(y => y == wallpaperKey)).ToListAsync();
    }

    public async Task<List<KioskGadget>> FindWithoutSpecifiedWallpapers(UserDomain domain)
    {
        // Matches both a missing array and an empty one.
        return await _kioskGadgetRepository.GetAll().Where(x => x.DomainId == domain.Id && (x.WallpaperKeys == null || x.WallpaperKeys.Length == 0)).ToListAsync();
    }

    public async Task DeleteWallpaper(string[] gadgetIds, string wallpaperKey)
    {
        // $pull removes every occurrence of the key from each listed gadget's WallpaperKeys; a
        // failed write is only logged.
        await BulkUpdateKioskGadgetsField(gadgetIds, Builders<KioskGadget>.Update.Pull(g => g.WallpaperKeys, wallpaperKey));
    }

    public async Task<KioskGadget> EnsureByToken(string domainId, string token)
    {
        // Throws not-found with the token when no gadget in the domain carries it.
        return (await GetByToken(domainId, token)) ?? throw new KioskGadgetNotFoundException(token);
    }

    public void Dispose()
    {
        _kioskGadgetBatching.Dispose();
    }

    private async Task<KioskGadget> GetById(UserDomain domain, string id)
    {
        // Returns null for ids that are not valid ObjectIds instead of querying, so EnsureById
        // reports them as not found.
        if (!ObjectId.TryParse(id, out _))
            return null;

        return await _kioskGadgetRepository.GetAll().FirstOrDefaultAsync(x => x.DomainId == domain.Id && x.Id == id);
    }

    /// <summary>
    /// Double quotes in titles are replaced with spaces and the result trimmed before being used as
    /// tag values.
    /// </summary>
    private void SendActivityStatusMetric(KioskGadget gadget, UserDomain domain)
    {
        var metric = Metric.Create(
            category: "kiosk",
            metricAction: "kioskGadgetChangeStatus",
            tags: new()
            {
                { "status", gadget.Status.ToString() },
                { "kioskId", gadget.KioskId },
                { "gadgetType", gadget.Type.ToString() },
                { "gadgetId", gadget.Id },
                { "gadgetTitle", gadget.Title.Replace("\"", " ").Trim() },
                { "domainId", gadget.DomainId },
                { "domainTitle", domain.Title.Replace("\"", " ").Trim() },
            });
        _metrics.Send(metric);
    }

    /// <summary>
    /// Stamps the flush time, not each heartbeat's time, on every queued gadget; ToHashSet drops
    /// duplicate ids.
    /// </summary>
    private Task KioskGadgetBatchUpdateProcess(ICollection<KioskGadget> entitiesToProcess)
    {
        return BulkUpdateKioskGadgetsField(entitiesToProcess.Select(x => x.Id).ToHashSet(), Builders<KioskGadget>.Update.Set(x => x.LastSyncTime, DateTime.UtcNow));
    }

    /// <summary>
    /// Turns a false result from TryUpdateOne into KioskGadgetUpdateException so callers see the
    /// failure.
    /// </summary>
    private async Task UpdateKioskGadgetField<TField>(string kioskGadgetId, Expression<Func<KioskGadget, TField>> field, Func<TField> valueFactory, CancellationToken cancellationToken = default)
    {
        if (!await _kioskGadgetRepository.TryUpdateOne(kioskGadgetId, field, valueFactory, cancellationToken))
            throw new KioskGadgetUpdateException(kioskGadgetId);
    }

    private async Task UpdateKioskGadgetFields(string kioskGadgetId, UpdateDefinition<KioskGadget> updateDefinition, CancellationToken cancellationToken = default)
    {
        if (!await _kioskGadgetRepository.TryUpdateOne(kioskGadgetId, updateDefinition, cancellationToken))
            throw new KioskGadgetUpdateException(kioskGadgetId);
    }

    private async Task UpdateKioskGadgetsStatus(ICollection<KioskGadget> kioskGadgets, string domainId, KioskGadgetStatus status)
    {
        // Returning early avoids the domain lookup when no gadgets match.
        if (kioskGadgets.Count == 0)
            return;

        // The domain is fetched once and reused for every gadget's metric tags.
        var domain = await _userDomainsService.EnsureDomainById(domainId);
        foreach (var kioskGadget in kioskGadgets)
        {
            kioskGadget.ModifyActivityStatus(status);

            // Metrics are sent before the bulk write, so they go out even if that write later
            // fails and is only logged.
            SendActivityStatusMetric(kioskGadget, domain);
        }

        await BulkUpdateKioskGadgetsField(kioskGadgets.Select(x => x.Id).ToHashSet(), Builders<KioskGadget>.Update.Set(x => x.Status, status));
    }

    /// <summary>
    /// Unlike the single-gadget helpers, a failed bulk update is logged as a warning and does not
    /// throw, so callers continue as if it succeeded.
    /// </summary>
    private async Task BulkUpdateKioskGadgetsField(IReadOnlyCollection<string> kioskGadgetIds, UpdateDefinition<KioskGadget> updateDefinition, CancellationToken cancellationToken = default)
    {
        if (!await _kioskGadgetRepository.TryUpdateMany(g => kioskGadgetIds.Contains(g.Id), updateDefinition, cancellationToken))
            _logger.LogWarning("Ошибка при обновлении списка гаджетов киосков {kioskGadgetIds}", kioskGadgetIds);
    }
}
