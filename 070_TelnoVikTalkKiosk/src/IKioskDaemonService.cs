/*
 * Async contract for kiosk daemon records: lookup, paging and counting, creation and update,
 * heartbeat and sync, deletion, and bulk changes to notification units, wallpapers, screensavers
 * and groups. Most methods take either a UserDomain object or a plain domainId string, but
 * GetAllByPage, GetByKey(string) and the wallpaper and screensaver deletes take no domain. Lookups
 * return a nullable KioskDaemon, and each Try method reports its outcome through a bool. Callers
 * must therefore handle both a missing kiosk and a declined change.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Talk.Platform.Common;
using TelnoVik.Talk.Kiosk.Api;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk
{
    public interface IKioskDaemonService
    {
        /// <summary>
        /// Every filter is optional: the dates and the query default to null, pageSize defaults to
        /// 0 and ascendingOrder defaults to false.
        /// </summary>
        Task<IReadOnlyCollection<KioskDaemon>> Get(
            UserDomain domain,
            DateTime? fromDate = null,
            DateTime? toDate = null,
            int pageSize = 0,
            bool ascendingOrder = false,
            string? query = null);

        /// <summary>
        /// Returns one page together with a HasMore flag, and Count takes the same request, so a
        /// caller can show a total beside the page.
        /// </summary>
        Task<(IReadOnlyCollection<KioskDaemon> Items, bool HasMore)> Search(UserDomain domain, SearchKioskRequest searchKioskRequest);
        Task<int> Count(UserDomain domain, SearchKioskRequest searchKioskRequest);
        Task<IEnumerable<string>> GetUniqueVersions(UserDomain domain);

        /// <summary>
        /// Takes no domain and pages by a nullable string offset, with HasMore telling the caller
        /// whether another batch follows.
        /// </summary>
        Task<(IReadOnlyCollection<KioskDaemon> Items, bool HasMore)> GetAllByPage(string? offset, int batchSize);
        /// <summary>
        /// The Ensure variants return the same nullable type as the Get variants, so a null result
        /// still has to be handled.
        /// </summary>
        Task<KioskDaemon?> EnsureById(string domainId, string id);
        Task<KioskDaemon?> EnsureByKey(string domainId, string key);
        Task<KioskDaemon?> GetById(string domainId, string kioskId);
        Task<Dictionary<string, KioskDaemon>> GetByIds(string domainId, string[] kioskIds);
        /// <summary>
        /// One overload looks up a key alone, and the other looks it up within a given domain.
        /// </summary>
        Task<KioskDaemon?> GetByKey(string key);
        Task<KioskDaemon?> GetByKey(string domainId, string key);
        Task<KioskDaemon?> GetByToken(string domainId, string token);
        Task<Dictionary<string, KioskDaemon>> GetByUsersIds(string domainId, string[] usersIds);

        /// <summary>
        /// Create returns a non-null KioskDaemon, unlike Update, whose null result the caller must
        /// check.
        /// </summary>
        Task<KioskDaemon> Create(UserDomain domain, Owner owner, string key, KioskDaemonCreateParameters parameters);
        Task<KioskDaemon?> Update(UserDomain domain, Owner owner, string id, KioskDaemonUpdateParameters updateParameters);
        Task UpdateConferenceStatus(string domainId, string token, KioskConferenceStatus conferenceStatus);
        Task UpdateCheckStatus(string domainId, string token, KioskEquipmentCheckStatus equipmentCheckStatus);
        Task UpdateStatusNotificationEmails(string domainId, string kioskId, List<KioskNotificationUnit> notificationUnits);
        Task<bool> TryChangeKioskStatus(KioskDaemon kioskDaemon, KioskDaemonStatus status);

        /// <summary>
        /// Heartbeat and Sync identify a kiosk by both key and token, and either may return null.
        /// </summary>
        Task<KioskDaemon?> Heartbeat(UserDomain domain, string key, string token);
        Task SetLastActivationDate(KioskDaemon kiosk, DateTime date);

        Task<KioskDaemon?> Sync(UserDomain domain, string key, string token, KioskDaemonSyncParameters parameters);
        Task Delete(UserDomain domain, string id);
        Task EnsureKioskUser(UserDomain domain, string kioskId);

        Task<bool> TryAddNotificationUnitToAllKiosks(UserDomain domain, KioskNotificationUnit notificationUnit);
        Task<bool> TryRemoveNotificationUnitFromAllKiosks(UserDomain domain, KioskNotificationUnit notificationUnit);

        /// <summary>
        /// Applied tells whether the mass update went through, and AffectedKioskIds names kiosk ids
        /// out of the requested set.
        /// </summary>
        Task<(bool Applied, IReadOnlyCollection<string> AffectedKioskIds)> TryApplyMassUpdate(UserDomain domain, Owner owner, HashSet<string> kioskIds, KioskDaemonMassUpdateParameters massUpdateParameters);

        /// <summary>
        /// newEnabledCount defaults to 0, so the method can be called without naming any kiosks
        /// about to be enabled.
        /// </summary>
        Task CheckTariffKioskCount(UserDomain domain, int newEnabledCount = 0);
        Task<int> GetActiveKioskCount(string domainId);

        /// <summary>
        /// Ищет в доменах, в котором присутствует киоск, все киоски, содержащие обои (текущие и предыдущие).
        /// На текущий момент обои не привязаны к киоскам, чтобы найти таковые, приходится проверять все киоски.
        /// </summary>
        Task<List<KioskDaemon>> FindWithWallpaper(UserDomain domain, string wallpaperKey);

        Task<List<KioskDaemon>> FindWithoutSpecifiedWallpapers(UserDomain domain);
        /// <summary>
        /// DeleteWallpaper and DeleteScreensaver take bare kiosk ids and no domain, so the ids must
        /// be resolved beforehand, for example from FindWithWallpaper or FindKiosksWithScreensaver.
        /// </summary>
        Task DeleteWallpaper(string[] kioskIds, string wallpaperKey);
        Task<List<KioskDaemon>> FindKiosksWithScreensaver(UserDomain domain, string screensaverKey);
        Task DeleteScreensaver(string[] kioskIds, string screensaverKey);

        Task<bool> TryKiosksMoveToGroup(UserDomain domain, HashSet<string> kioskIds, string groupKey);
        Task UpdateToken(KioskDaemon kiosk);
        Task<KioskDaemon?> EnsureByCode(string domainId, string kioskCode);

        /// <summary>
        /// Recurrence cancellations are addressed by domain, kiosk token and recurrenceEventId;
        /// Save returns a bool, and Delete needs no event id or date.
        /// </summary>
        Task<bool> SaveKioskRecurrenceEventCancellation(string domainId, string kioskToken, string eventId, DateTime cancellationLocalDate, string recurrenceEventId);
        Task DeleteKioskRecurrenceEventCancellation(string domainId, string kioskToken, string recurrenceEventId);
        Task<KioskDaemon?> EnsureByToken(string domainId, string token);

        Task UpdateVideoCaptureCalibrationInfo(string domainId, string kioskId, KioskDevice videoCaptureDevice, KioskVideoCaptureDetectionType detectionType);
    }
}
