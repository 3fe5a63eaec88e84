/*
 * Stores and queries per-day log file records for one gadget of a kiosk, always scoped by domain,
 * through the repository's queryable GetAll and its UpdateOrAdd and DeleteAllAsync helpers. Find
 * and UpsertLogFile share InternalFind, so both match a record on the same four keys.
 * UpsertLogFile gives UpdateOrAdd that lookup, a callback that overwrites path and upload date,
 * and a factory for a new record.
 */
using Backyard.Data.Extensions;

using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk;

public class KioskDeviceLogFileService(IKioskDeviceLogFileRepository kioskDeviceLogFileRepository) : IKioskDeviceLogFileService
{
    /// <summary>
    /// Both date bounds are inclusive, so start equal to end returns only that day's records,
    /// sorted newest log date first.
    /// </summary>
    public async Task<IReadOnlyCollection<KioskDeviceLogFile>> Get(string domainId, string kioskId, string gadgetId, DateOnly start, DateOnly end)
    {
        return await kioskDeviceLogFileRepository
                     .GetAll()
                     .Where(l => l.DomainId == domainId &&
                                 l.KioskId == kioskId &&
                                 l.GadgetId == gadgetId &&
                                 l.LogDate >= start &&
                                 l.LogDate <= end)
                     .OrderByDescending(l => l.LogDate)
                     .ToListAsync();
    }

    public async Task<KioskDeviceLogFile?> Find(string domainId, string kioskId, string gadgetId, DateOnly logDate)
    {
        return await InternalFind(domainId, kioskId, gadgetId, logDate);
    }

    public async Task<KioskDeviceLogFile> UpsertLogFile(string domainId, string kioskId, string gadgetId, DateOnly logDate, string path)
    {
        // Taken once, so the update callback and the new-record factory store the same timestamp.
        var uploadDate = DateTime.UtcNow;
        return await kioskDeviceLogFileRepository.UpdateOrAdd(
            _ => InternalFind(domainId, kioskId, gadgetId, logDate),
            l =>
            {
                l.Path = path;
                l.UploadDate = uploadDate;
                return l;
            },
            () => new KioskDeviceLogFile(domainId, kioskId, gadgetId, logDate, path, uploadDate));
    }

    /// <summary>
    /// The comparison is strict, so records uploaded exactly at uploadDate are left out; the oldest
    /// come first, and at most batchSize are returned.
    /// </summary>
    public async Task<IReadOnlyCollection<KioskDeviceLogFile>> GetOlderThan(DateTime uploadDate, int batchSize)
    {
        return await kioskDeviceLogFileRepository.GetAll()
                                                 .Where(l => l.UploadDate < uploadDate)
                                                 .OrderBy(l => l.UploadDate)
                                                 .Take(batchSize)
                                                 .ToListAsync();
    }

    public async Task Delete(string domainId, string id)
    {
        // Requiring the domain as well as the id means an id from another domain deletes nothing.
        await kioskDeviceLogFileRepository.DeleteAllAsync(l => l.Id == id && l.DomainId == domainId);
    }

    public async Task<KioskDeviceLogFile?> GetById(string domainId, string id)
    {
        // Returns null both when the id is absent and when it belongs to another domain.
        return await kioskDeviceLogFileRepository.GetAll().FirstOrDefaultAsync(l => l.Id == id && l.DomainId == domainId);
    }

    /// <summary>
    /// If several records share these four keys, FirstOrDefault picks one without a defined order.
    /// </summary>
    private async Task<KioskDeviceLogFile?> InternalFind(string domainId, string kioskId, string gadgetId, DateOnly logDate)
    {
        return await kioskDeviceLogFileRepository.GetAll()
                                                 .FirstOrDefaultAsync(l => l.DomainId == domainId &&
                                                                           l.KioskId == kioskId &&
                                                                           l.GadgetId == gadgetId &&
                                                                           l.LogDate == logDate);
    }
}
