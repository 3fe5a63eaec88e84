/*
 * Defines the kiosk gadget operations. They cover queries scoped by user domain, lookups by key or
 * token, creating, updating and deleting gadgets, and device heartbeat and sync. They also cover
 * status changes, including blocking and unblocking every gadget of a kiosk, and tracking which
 * gadgets use which wallpapers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Kiosk.Gadget.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Gadget;

public interface IKioskGadgetService
{
    /// <summary>
    /// Paging here uses a numeric offset and limit over an optional date range, in ascending or
    /// descending order.
    /// </summary>
    Task<List<KioskGadget>> Get(UserDomain domain, DateTime? fromDate, DateTime? toDate, bool ascendingOrder, int offset, int limit);
    /// <summary>
    /// Pages over all gadgets with a string offset cursor, 15 per batch by default, and reports
    /// whether another batch follows.
    /// </summary>
    Task<(List<KioskGadget> Gadgets, bool HaveNextBatch)> GetAllByPage(string offset, int batchSize = 15);
    Task<List<KioskGadget>> GetByKioskId(UserDomain domain, string kioskId);
    Task<KioskGadget> EnsureById(UserDomain domain, string id);
    Task<KioskGadget> GetByKey(string key);
    Task<KioskGadget> GetByToken(string domainId, string token);
    Task<KioskGadget> Create(UserDomain domain, KioskGadgetCreateParameters createParameters);
    Task<KioskGadget> Update(UserDomain domain, string id, KioskGadgetUpdateParameters updateParameters);
    Task Delete(UserDomain domain, string id);
    Task DeleteForKiosk(string kioskId);
    Task<KioskGadget> Heartbeat(UserDomain domain, string token);
    Task<KioskGadget> Sync(UserDomain domain, string token, KioskGadgetSyncParameters parameters);
    Task ChangeStatus(KioskGadget gadget, KioskGadgetStatus status);
    Task BlockGadgetsByKiosk(string domainId, string kioskId);
    Task UnblockGadgetsByKiosk(string domainId, string kioskId);
    Task<List<KioskGadget>> FindWithWallpaper(UserDomain domain, string wallpaperKey);
    Task<List<KioskGadget>> FindWithoutSpecifiedWallpapers(UserDomain domain);
    Task DeleteWallpaper(string[] gadgetIds, string wallpaperKey);
    Task<KioskGadget> EnsureByToken(string domainId, string token);
}
