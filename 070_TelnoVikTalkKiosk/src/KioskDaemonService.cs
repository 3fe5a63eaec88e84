/*
 * Manages kiosk records in a MongoDB-backed repository: creating, editing, deleting, searching and
 * paging them, and handling the heartbeat, sync and status calls that kiosks send with a key or
 * token. Each kiosk is paired with a kiosk-type user account whose title and mailbox follow the
 * kiosk's, so create, update and delete also touch the users service. Every new kiosk that is not
 * Blocked is checked against the domain's tariff limit, and Sync re-checks it and blocks the kiosk
 * when the limit is exceeded. Heartbeats are not written one by one: they queue the kiosk in a
 * batching processor that stamps LastActivityDate on a timer. Recurring-meeting skip counters live
 * in a separate repository and are reset whenever check-in or recurrence removal is turned off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Backyard.Data;
using Backyard.Data.Extensions;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using MongoDB.Bson;
using MongoDB.Driver;
using TelnoVik.Talk.AuditLog;
using Talk.Platform.Common;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Gadget;
using TelnoVik.Talk.Kiosk.Exceptions;
using TelnoVik.Talk.Kiosk.Exceptions.Groups;
using TelnoVik.Talk.Kiosk.Exceptions.TempKeys;
using TelnoVik.Talk.Kiosk.Services;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Normativ.Api.Client.Client;
using TelnoVik.Talk.Permissions.Services;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Exceptions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;
using TelnoVik.Talk.Kiosk.Api;
using Kontur.Utilities.Convertions.Time;
using TelnoVik.Talk.Common.Log;

namespace TelnoVik.Talk.Kiosk;

/// <summary>
/// Public entry point for kiosk records; it owns a batching processor that runs a timer, so an
/// instance must be disposed to stop it.
/// </summary>
[UsedImplicitly]
public class KioskDaemonService : IKioskDaemonService, IDisposable
{
    public const int MaxKioskDrinksCount = 20;
    /// <summary>
    /// Page size used by Get and Search when the caller gives none; Get also falls back to it for
    /// zero or negative sizes.
    /// </summary>
    private const int DefaultPageSize = 30;

    [UsedImplicitly]
    public KioskDaemonService(
        IKioskRepository kioskDaemonRepository,
        IUsersService usersService,
        ILogger<KioskDaemonService> log,
        IUserRolesService userRolesService,
        IKioskGadgetService kioskGadgetService,
        IKioskGroupService kioskGroupService,
        IRepository<KioskTempKey> kioskTempKeyRepository,
        IKioskRecurrenceEventCancellationRepository kioskRecurrenceEventCancellationRepository,
        ITalkNormativApiClient talkNormativApiClient
    )
    {
        _kioskDaemonRepository = kioskDaemonRepository;
        _usersService = usersService;
        _log = log;
        _userRolesService = userRolesService;
        _kioskGadgetService = kioskGadgetService;
        // Heartbeat only queues kiosks here; about once a minute KioskBatchUpdateProcess receives
        // the queued kiosks and stamps their LastActivityDate, and the queue is set to clear after
        // each run.
        _kioskDaemonBatching = new DbEntitiesBatchingProcessor<KioskDaemon>(KioskBatchUpdateProcess, 1.Minutes(), autoClearAfterProcess: true, _log);
        _kioskGroupService = kioskGroupService;
        _kioskTempKeyRepository = kioskTempKeyRepository;
        _kioskRecurrenceEventCancellationRepository = kioskRecurrenceEventCancellationRepository;
        _talkNormativApiClient = talkNormativApiClient;
    }

    /// <summary>
    /// Creates the kiosk together with its kiosk user and stores both. A caller-supplied key must
    /// be unused in the domain. A generated key skips that lookup.
    /// </summary>
    public async Task<KioskDaemon> Create(UserDomain domain, Owner owner, string key, KioskDaemonCreateParameters parameters)
    {
        // A null key gets a generated 10-character key. A given key is looked up lower-cased by
        // GetByKey, so "ABC" collides with an existing "abc".
        if (key == null)
            key = IdGenerator.Generate(10);
        else if (await GetByKey(domain.Id, key) != null)
            throw new KioskDaemonAlreadyExistsException(key);

        // Only kiosks that start unblocked count toward the limit. With MaxKioskCount 5 and 5
        // unblocked kiosks, 5 + 1 > 5 throws KioskTariffException, while a Blocked kiosk is still
        // created.
        if (parameters.Status != KioskDaemonStatus.Blocked)
            await CheckTariffKioskCount(domain, 1);

        // The user is created first because the kiosk stores its id. A mailbox already used by
        // another user throws here, before the kiosk is written.
        var kioskUser = await CreateKioskUser(domain, parameters.Title, parameters.CalendarMailbox);
        var kiosk = KioskDaemon.Create(
            domain,
            owner,
            key,
            kioskUser.Id,
            parameters.Title,
            parameters.Description,
            parameters.CalendarMailbox,
            parameters.Configuration,
            parameters.TempKey,
            parameters.Status,
            parameters.GroupKey,
            parameters.IgnoreMassUpdate);

        await _kioskDaemonRepository.AddAsync(kiosk);
        return kiosk;
    }

    /// <summary>
    /// Applies editable fields to the stored kiosk, keeps its kiosk user in step, and writes only
    /// the listed fields rather than replacing the document.
    /// </summary>
    public async Task<KioskDaemon> Update(UserDomain domain, Owner owner, string id, KioskDaemonUpdateParameters updateParameters)
    {
        var kiosk = await EnsureById(domain.Id, id);

        kiosk.Modify(
            owner,
            updateParameters.Title,
            updateParameters.Description,
            updateParameters.CalendarMailbox,
            updateParameters.Configuration,
            updateParameters.IgnoreMassUpdate);

        // Lists exactly the fields Modify can change. A field added to Modify must be added here
        // or it is never persisted.
        var updateDefinition = Builders<KioskDaemon>.Update
            .Set(k => k.ModifiedBy, kiosk.ModifiedBy)
            .Set(k => k.Title, kiosk.Title)
            .Set(k => k.Description, kiosk.Description)
            .Set(k => k.CalendarMailbox, kiosk.CalendarMailbox)
            .Set(k => k.Configuration, kiosk.Configuration)
            .Set(k => k.Modified, kiosk.Modified)
            .Set(k => k.IgnoreMassUpdate, kiosk.IgnoreMassUpdate);

        // Kiosks stored without a user get one now. The new user id is added to the same update so
        // both changes land in one write.
        if (string.IsNullOrEmpty(kiosk.UserId))
        {
            var user = await CreateKioskUser(domain, updateParameters.Title, updateParameters.CalendarMailbox);
            kiosk.UserId = user.Id;
            updateDefinition = updateDefinition.Set(k => k.UserId, kiosk.UserId);
        }
        else
            await UpdateKioskUser(domain, kiosk.UserId, updateParameters.Title, updateParameters.CalendarMailbox);

        // The user change happens before this write, so a mailbox conflict throws without touching
        // the kiosk document.
        await UpdateKioskFields(kiosk.Id, updateDefinition);

        // When check-in or recurrence removal is off or missing, stored skip counters are cleared
        // so old counts cannot carry over when the setting is turned back on.
        var checkIn = kiosk.Configuration.Occupancy?.CheckIn;
        if (checkIn?.IsEnabled != true || checkIn.IsRemoveRecurrenceEnabled != true)
            await DeleteKioskRecurrenceEventsCancellations(domain.Id, id);

        return kiosk;
    }

    /// <summary>
    /// Changes status with an optimistic check: the write matches only while the stored status
    /// still equals the old one. Returns true only when this call performed the change.
    /// </summary>
    public async Task<bool> TryChangeKioskStatus(KioskDaemon kioskDaemon, KioskDaemonStatus status)
    {
        var oldKioskDaemonStatus = kioskDaemon.Status;

        // Setting the same status is a no-op that returns false and sends no gadget notifications.
        if (oldKioskDaemonStatus == status)
            return false;

        kioskDaemon.ModifyActivityStatus(status);

        // The filter includes the old status, so a concurrent change makes this write match
        // nothing. Priority is written with Status because ModifyActivityStatus sets both.
        var isSuccessful = await _kioskDaemonRepository.TryUpdateMany(
            x => x.DomainId == kioskDaemon.DomainId && x.Key == kioskDaemon.Key && x.Status == oldKioskDaemonStatus,
            Builders<KioskDaemon>.Update.Set(x => x.Status, kioskDaemon.Status)
                .Set(x => x.Priority, kioskDaemon.Priority));

        if (isSuccessful)
        {
            await NotifyStatusUpdate(kioskDaemon, oldKioskDaemonStatus);
            return true;
        }

        // When the conditional write did not succeed, the current record is reloaded so the
        // caller's object can be brought back in line with the database.
        var dbKioskDaemon = await _kioskDaemonRepository.GetAll()
            .Where(x => x.DomainId == kioskDaemon.DomainId && x.Key == kioskDaemon.Key)
            .FirstOrDefaultAsync();

        if (dbKioskDaemon == null)
            return false;

        // The in-memory kiosk takes the stored status, so a caller that gets false sees the status
        // that actually won.
        kioskDaemon.ModifyActivityStatus(dbKioskDaemon.Status);
        return false;
    }

    /// <summary>
    /// Appends a notification unit to every kiosk in the domain that does not already hold one with
    /// the same UserKey and Email, so repeated calls add no duplicates.
    /// </summary>
    public async Task<bool> TryAddNotificationUnitToAllKiosks(UserDomain domain, KioskNotificationUnit notificationUnit)
    {
        // The negated ElemMatch excludes kiosks that already have a matching unit, which makes the
        // push idempotent per kiosk.
        var filter = Builders<KioskDaemon>.Filter.And(
            Builders<KioskDaemon>.Filter.Where(x => x.DomainId == domain.Id),
            Builders<KioskDaemon>.Filter.Not(
                Builders<KioskDaemon>.Filter.ElemMatch(
                    x => x.StatusNotificationUnits, x => x.UserKey == notificationUnit.UserKey && x.Email == notificationUnit.Email)));
        var update = Builders<KioskDaemon>.Update
            .Push(x => x.StatusNotificationUnits, notificationUnit);

        // The result of TryUpdateMany is not inspected here; only a bulk write exception makes the
        // method return false.
        try
        {
            await _kioskDaemonRepository.TryUpdateMany(filter, update);
        }
        catch (MongoBulkWriteException e)
        {
            _log.LogError(e, "Не удалось добавить {kioskNotificationUnit}", notificationUnit.ToString());
            return false;
        }

        return true;
    }

    /// <summary>
    /// Removes the notification unit from every kiosk in the domain that holds an entry with its
    /// UserKey and Email. Only a bulk write exception yields false.
    /// </summary>
    public async Task<bool> TryRemoveNotificationUnitFromAllKiosks(UserDomain domain, KioskNotificationUnit notificationUnit)
    {
        var filter = Builders<KioskDaemon>.Filter.And(
            Builders<KioskDaemon>.Filter.Where(x => x.DomainId == domain.Id),
            Builders<KioskDaemon>.Filter.ElemMatch(
                x => x.StatusNotificationUnits, x => x.UserKey == notificationUnit.UserKey && x.Email == notificationUnit.Email));

        // Pull removes array elements equal to the serialized unit as a whole, while the filter
        // above selects kiosks by UserKey and Email only.
        var update = Builders<KioskDaemon>.Update
            .Pull(x => x.StatusNotificationUnits, notificationUnit);
        try
        {
            await _kioskDaemonRepository.TryUpdateMany(filter, update);
        }
        catch (MongoBulkWriteException e)
        {
            _log.LogError(e, "Не удалось удалить {kioskNotificationUnit}", notificationUnit.ToString());
            return false;
        }

        return true;
    }

    /// <summary>
    /// Applies mass-update settings to the requested kiosks in the domain, skipping kiosks that opt
    /// out. Returns whether there was anything to apply and the ids of the kiosks that matched.
    /// </summary>
    public async Task<(bool Applied, IReadOnlyCollection<string> AffectedKioskIds)> TryApplyMassUpdate(
        UserDomain domain,
        Owner owner,
        HashSet<string> kioskIds,
        KioskDaemonMassUpdateParameters massUpdateParameters)
    {
        // The filter repeats the query conditions below, so the write and the returned id list
        // select the same kiosks. For ids {a, b, c} where b has IgnoreMassUpdate set, both select
        // a and c.
        var filter = Builders<KioskDaemon>.Filter.And(
            Builders<KioskDaemon>.Filter.Where(k => k.DomainId == domain.Id && kioskIds.Contains(k.Id)),
            Builders<KioskDaemon>.Filter.Where(k => k.IgnoreMassUpdate == false));

        var dbKiosks = await _kioskDaemonRepository.GetAll()
            .Where(k => k.DomainId == domain.Id && kioskIds.Contains(k.Id) && k.IgnoreMassUpdate == false)
            .Select(k => k.Id)
            .ToListAsync();

        // Definitions are built with the caller as modifier and the current UTC time; an empty
        // list means the parameters change nothing.
        var updateDefinitions = massUpdateParameters.GetUpdateDefinitions(owner, DateTime.UtcNow);

        // Изменения могут не затрагивать киоски, либо фильтр игнорирует изменения.
        // Проверка на изменения нужна, чтобы не производить лишней работы для записи в БД.
        var hasChanges = updateDefinitions.Count > 0;
        // The write runs only when there are changes and at least one kiosk matched. Applied still
        // reports hasChanges even when no kiosk matched.
        if (hasChanges && dbKiosks.Count > 0)
        {
            try
            {
                await _kioskDaemonRepository.TryUpdateMany(
                    filter: filter,
                    update: Builders<KioskDaemon>.Update.Combine(updateDefinitions));
            }
            catch (MongoBulkWriteException ex)
            {
                _log.LogError(ex, "Не удалось применить массовые настройки киосков");
                throw new KioskMassUpdateException();
            }

            _log.LogInformation("Успешно выполнено массовое обновление {kioskCount} киосков", dbKiosks.Count);

            // Null check-in settings mean check-in is not part of this update. Only an explicit
            // false on either flag clears skip counters for the affected kiosks.
            var checkIn = massUpdateParameters.Occupancy?.CheckIn;
            if (checkIn != null &&
                (checkIn.IsEnabled == false ||
                 checkIn.IsRemoveRecurrenceEnabled == false))
                await DeleteKioskRecurrenceEventsCancellations(domain.Id, dbKiosks);
        }

        // The ids come from the read before the write, so they list the kiosks that matched at
        // query time.
        return (hasChanges, dbKiosks);
    }

    /// <summary>
    /// Validates a kiosk's periodic ping and records its activity. Missing, foreign, not-activated
    /// and blocked kiosks each throw a distinct exception.
    /// </summary>
    public async Task<KioskDaemon> Heartbeat(UserDomain domain, string key, string token)
    {
        // Without a token the kiosk is found by key within the requested domain. The domain is then checked
        // against the request below.
        var kiosk = string.IsNullOrWhiteSpace(token)
            ? await GetByKey(domain.Id, key)
            : await EnsureByToken(domain.Id, token);

        if (kiosk == null)
            throw new KioskDaemonNotFoundException(key, $"Киоск с ключом {key} не найден");

        if (kiosk.DomainId != domain.Id)
            throw new KioskDaemonNotFoundException(key, $"Киоск с ключом {key} не принадлежит пространству {domain.ToUserFriendlyName()}");

        if (kiosk.Status == KioskDaemonStatus.NotActivated)
            throw new KioskNotActivatedException(key);

        if (kiosk.Status == KioskDaemonStatus.Blocked)
            throw new KioskDisabledException(key, $"Киоск с ключом {key} заблокирован");

        // The entry is keyed by kiosk id, so several heartbeats before the next batch run collapse
        // into one. LastActivityDate gets the time of the batch run, not of this call.
        _kioskDaemonBatching.AddOrUpdateEntity(kiosk.Id, kiosk);
        LogTopLevelContextScope.Context.Set("kioskId", kiosk.Id).Set("kioskKey", key);
        _log.LogInformation("Обновлено время последней активности киоска");

        return kiosk;
    }

    /// <summary>
    /// Sets the activation date on the object and persists that one field; a failed write throws
    /// KioskUpdateException.
    /// </summary>
    public async Task SetLastActivationDate(KioskDaemon kiosk, DateTime date)
    {
        kiosk.ModifyActivatedDate(date);
        await UpdateKioskField(kiosk.Id, k => k.LastActivateDate, () => kiosk.LastActivateDate);
    }

    /// <summary>
    /// Records the kiosk's reported machine, versions and devices after checking its domain, tariff
    /// and status. A kiosk over the tariff limit is blocked and the tariff exception is passed on.
    /// </summary>
    public async Task<KioskDaemon> Sync(UserDomain domain, string key, string token, KioskDaemonSyncParameters parameters)
    {
        var kioskDaemon = string.IsNullOrWhiteSpace(token)
            ? await GetByKey(domain.Id, key)
            : await EnsureByToken(domain.Id, token);

        if (kioskDaemon == null)
            throw new KioskDaemonNotFoundException(key, $"Киоск с ключом {key} не найден");

        if (kioskDaemon.DomainId != domain.Id)
            throw new KioskDaemonNotFoundException(key, $"Киоск с ключом {key} не принадлежит пространству {domain.ToUserFriendlyName()}");

        LogTopLevelContextScope.Context.Set("kioskId", kioskDaemon.Id).Set("kioskKey", key);

        // The tariff check runs before the status checks, so even a kiosk that is not activated
        // gets blocked when the domain holds more unblocked kiosks than MaxKioskCount. With 0
        // added, 6 unblocked kiosks and a limit of 5 throws.
        try
        {
            await CheckTariffKioskCount(domain, 0);
        }
        catch (KioskTariffException)
        {
            // The sync data is saved with status Blocked and the kiosk's gadgets are blocked
            // before the exception is rethrown, so the caller still receives the tariff error.
            kioskDaemon.ModifyForSync(
                parameters.MachineName,
                parameters.Version,
                parameters.CameraDevices,
                parameters.MicrophoneDevices,
                parameters.SpeakerDevices,
                parameters.ScreenDevices,
                parameters.FrontVersion,
                parameters.Platform,
                parameters.MobileAudioDevices,
                KioskDaemonStatus.Blocked);
            await UpdateKioskFields(kioskDaemon.Id, GetKioskUpdateDefinitionForSync(kioskDaemon));
            await _kioskGadgetService.BlockGadgetsByKiosk(kioskDaemon.DomainId, kioskDaemon.Id);
            throw;
        }

        // These status checks run after the tariff check, so a blocked or not-activated kiosk
        // still passes through the tariff path first.
        if (kioskDaemon.Status == KioskDaemonStatus.NotActivated)
            throw new KioskNotActivatedException(key);

        if (kioskDaemon.Status == KioskDaemonStatus.Blocked)
            throw new KioskDisabledException(key, $"Киоск с ключом {key} заблокирован");

        kioskDaemon.ModifyForSync(
            parameters.MachineName,
            parameters.Version,
            parameters.CameraDevices,
            parameters.MicrophoneDevices,
            parameters.SpeakerDevices,
            parameters.ScreenDevices,
            parameters.FrontVersion,
            parameters.Platform,
            parameters.MobileAudioDevices);
        await UpdateKioskFields(kioskDaemon.Id, GetKioskUpdateDefinitionForSync(kioskDaemon));

        _log.LogInformation("Киоск успешно синхронизирован");
        return kioskDaemon;
    }

    /// <summary>
    /// Saves the conference state a kiosk reports. The kiosk is found by token within the given
    /// domain, and KioskDaemonNotFoundException is thrown when none matches.
    /// </summary>
    public async Task UpdateConferenceStatus(string domainId, string token, KioskConferenceStatus conferenceStatus)
    {
        var kiosk = await EnsureByToken(domainId, token);

        if (kiosk.DomainId != domainId)
            throw new KioskDaemonNotFoundException(token, $"Киоск с токеном {token} не принадлежит пространству");

        kiosk.ModifyConferenceStatus(conferenceStatus);
        await UpdateKioskField(kiosk.Id, k => k.ConferenceStatus, () => kiosk.ConferenceStatus);
    }

    public async Task UpdateCheckStatus(string domainId, string token, KioskEquipmentCheckStatus equipmentCheckStatus)
    {
        var kiosk = await EnsureByToken(domainId, token);

        if (kiosk.DomainId != domainId)
            throw new KioskDaemonNotFoundException(token, $"Киоск с токеном {token} не принадлежит пространству");

        kiosk.ModifyEquipmentCheckStatus(equipmentCheckStatus);
        await UpdateKioskField(kiosk.Id, k => k.KioskEquipmentCheckStatus, () => kiosk.KioskEquipmentCheckStatus);
    }

    /// <summary>
    /// Replaces the kiosk's whole notification unit list, unlike the per-unit add and remove
    /// methods that work across all kiosks in a domain.
    /// </summary>
    public async Task UpdateStatusNotificationEmails(string domainId, string kioskId, List<KioskNotificationUnit> notificationUnits)
    {
        var kiosk = await GetById(domainId, kioskId);

        if (kiosk == null)
            throw new KioskDaemonNotFoundException(kioskId, $"Киоск с id {kioskId} не найден");

        if (kiosk.DomainId != domainId)
            throw new KioskDaemonNotFoundException(kioskId, $"Киоск с id {kioskId} не принадлежит пространству");

        kiosk.ModifyStatusNotificationEmails(notificationUnits);

        await UpdateKioskField(kiosk.Id, k => k.StatusNotificationUnits, () => kiosk.StatusNotificationUnits);
    }

    /// <summary>
    /// Deletes the kiosk, then retires its kiosk user when one is linked.
    /// </summary>
    public async Task Delete(UserDomain domain, string id)
    {
        var kiosk = await EnsureById(domain.Id, id);

        await _kioskDaemonRepository.DeleteAsync(kiosk);

        // The user is handled after the kiosk is gone; kiosks stored without a user skip this
        // step.
        if (!string.IsNullOrEmpty(kiosk.UserId))
            await DeleteKioskUser(domain, kiosk.UserId);
    }

    /// <summary>
    /// Creates and links a kiosk user for a kiosk that has none; a kiosk that already has a user is
    /// left unchanged.
    /// </summary>
    public async Task EnsureKioskUser(UserDomain domain, string kioskId)
    {
        var dbKioskDaemon = await EnsureById(domain.Id, kioskId);
        if (!string.IsNullOrEmpty(dbKioskDaemon.UserId))
            return;
        var user = await CreateKioskUser(domain, dbKioskDaemon.Title, dbKioskDaemon.CalendarMailbox);
        dbKioskDaemon.UserId = user.Id;
        await UpdateKioskField(dbKioskDaemon.Id, k => k.UserId, () => dbKioskDaemon.UserId);
    }

    /// <summary>
    /// Lists a domain's kiosks by creation date, newest first unless ascendingOrder is set, capped
    /// at one page.
    /// </summary>
    public async Task<IReadOnlyCollection<KioskDaemon>> Get(UserDomain domain, DateTime? fromDate = null, DateTime? toDate = null, int pageSize = 0, bool ascendingOrder = false, string query = null)
    {
        var kiosks = _kioskDaemonRepository.GetAll().Where(x => x.DomainId == domain.Id);

        // Both date bounds are exclusive: a kiosk created exactly at fromDate or toDate is left
        // out.
        if (fromDate.HasValue)
            kiosks = kiosks.Where(k => k.CreateDate > fromDate.Value);

        if (toDate.HasValue)
            kiosks = kiosks.Where(k => k.CreateDate < toDate);

        // The match is case-sensitive and hits either MachineName or Title.
        if (!string.IsNullOrEmpty(query))
            kiosks = kiosks.Where(k => k.MachineName.Contains(query) || k.Title.Contains(query));

        kiosks = ascendingOrder ? kiosks.OrderBy(k => k.CreateDate) : kiosks.OrderByDescending(k => k.CreateDate);
        // A pageSize of zero or less falls back to DefaultPageSize, so pageSize 0 returns up to 30
        // kiosks.
        kiosks = kiosks.Take(pageSize > 0 ? pageSize : DefaultPageSize);

        return await kiosks.ToListAsync();
    }

    /// <summary>
    /// Returns one offset page of filtered kiosks. Ordering by Priority and then Id keeps the order
    /// stable between pages.
    /// </summary>
    public async Task<(IReadOnlyCollection<KioskDaemon> Items, bool HasMore)> Search(UserDomain domain, SearchKioskRequest searchKioskRequest)
    {
        var kiosks = SearchInternal(domain, searchKioskRequest)
            .OrderBy(x => x.Priority)
            .ThenBy(x => x.Id);

        // A null PageSize becomes 30 and a null Offset becomes 0.
        var batchToTake = searchKioskRequest.PageSize.GetValueOrDefault(DefaultPageSize);
        var foundKiosks = await kiosks.Skip(searchKioskRequest.Offset.GetValueOrDefault()).Take(batchToTake).ToListAsync();

        // HasMore is a guess from a full page: with 60 matches and a page size of 30, offset 30
        // returns 30 items and HasMore true, and offset 60 then returns none with HasMore false.
        return (foundKiosks, foundKiosks.Count == batchToTake);
    }

    /// <summary>
    /// Counts the kiosks matching the same filters as Search, without ordering or paging.
    /// </summary>
    public async Task<int> Count(UserDomain domain, SearchKioskRequest searchKioskRequest)
    {
        var kiosks = SearchInternal(domain, searchKioskRequest);

        return await kiosks.CountAsync();
    }

    /// <summary>
    /// Returns each distinct Version value in the domain, including null if a kiosk has not
    /// reported one.
    /// </summary>
    public async Task<IEnumerable<string>> GetUniqueVersions(UserDomain domain)
    {
        return await _kioskDaemonRepository.GetAll().Where(x => x.DomainId == domain.Id).Select(x => x.Version).Distinct().ToListAsync();
    }

    /// <summary>
    /// Pages through kiosks in every domain by Id, returning those after the given offset id. The
    /// last id of a page is the offset for the next one.
    /// </summary>
    public async Task<(IReadOnlyCollection<KioskDaemon> Items, bool HasMore)> GetAllByPage(string offset, int batchSize = 15)
    {
        // Twenty-four '0' characters sort at or before any 24-character hex id, so an empty offset
        // starts from the first kiosk.
        if (string.IsNullOrEmpty(offset))
            offset = new string('0', 24);

        // The comparison is on the id as a string, which follows ObjectId order for lower-case hex
        // ids of equal length.
        var kiosks = await _kioskDaemonRepository.GetAll().OrderBy(k => k.Id).Where(x => x.Id.CompareTo(offset) > 0).Take(batchSize).ToListAsync();

        return (kiosks, kiosks.Count == batchSize);
    }

    /// <summary>
    /// Returns the kiosk or throws KioskDaemonNotFoundException; an id that is not a valid ObjectId
    /// also ends here, since GetById returns null for it.
    /// </summary>
    public async Task<KioskDaemon> EnsureById(string domainId, string id)
    {
        return await GetById(domainId, id) ?? throw new KioskDaemonNotFoundException(id);
    }

    /// <summary>
    /// Looks a kiosk up by key across all domains. The key is lower-cased first, so it matches only
    /// keys stored in lower case.
    /// </summary>
    public async Task<KioskDaemon> GetByKey(string key)
    {
        key = key.ToLower();
        var kiosk = await _kioskDaemonRepository.GetAll().FirstOrDefaultAsync(x => x.Key == key);
        return kiosk;
    }

    /// <summary>
    /// Resolves the credential a kiosk sends, trying it first as a token and then as a key.
    /// </summary>
    public async Task<KioskDaemon> GetByToken(string domainId, string token)
    {
        var kiosk = await _kioskDaemonRepository.GetAll().FirstOrDefaultAsync(x => x.DomainId == domainId && x.Token == token);
        if (kiosk == null)
        {
            // Потомучто фронт передает в хедере ровно то, что отдали при активации из kiosk-daemon,
            // а отдаем мы Token, если он есть, а один ключ отдаем всегда.
            kiosk = await GetByKey(domainId, token);
            // The key works as a credential only for kiosks that have no token yet. Once
            // UpdateToken has issued one, sending the key returns null.
            if (!string.IsNullOrEmpty(kiosk?.Token))
                kiosk = null;
        }
        return kiosk;
    }

    /// <summary>
    /// Returns null for a kiosk in another domain and for any id that does not parse as an
    /// ObjectId, without querying.
    /// </summary>
    public async Task<KioskDaemon> GetById(string domainId, string id)
    {
        if (!ObjectId.TryParse(id, out _))
            return null;

        return await _kioskDaemonRepository.GetAll().FirstOrDefaultAsync(x => x.DomainId == domainId && x.Id == id);
    }

    /// <summary>
    /// Returns the domain's kiosks keyed by id; requested ids that match nothing are simply absent
    /// from the dictionary.
    /// </summary>
    public async Task<Dictionary<string, KioskDaemon>> GetByIds(string domainId, string[] kioskIds)
    {
        var kiosks = await _kioskDaemonRepository.GetAll().Where(x => x.DomainId == domainId && kioskIds.Contains(x.Id)).ToListAsync();
        return kiosks.ToDictionary(k => k.Id, k => k);
    }

    public async Task<KioskDaemon> EnsureByKey(string domainId, string key)
    {
        return await GetByKey(domainId, key) ?? throw new KioskDaemonNotFoundException(key);
    }

    /// <summary>
    /// Returns kiosks keyed by their user id. If two returned kiosks share a UserId, ToDictionary
    /// throws.
    /// </summary>
    public async Task<Dictionary<string, KioskDaemon>> GetByUsersIds(string domainId, string[] usersIds)
    {
        var kiosks = await _kioskDaemonRepository.GetAll().Where(x => x.DomainId == domainId && usersIds.Contains(x.UserId)).ToListAsync();
        return kiosks.ToDictionary(k => k.UserId, k => k);
    }

    /// <summary>
    /// Throws KioskTariffException when the domain may not run the requested number of extra
    /// unblocked kiosks. Checks go in order: kiosk feature available, enabled, then count within
    /// MaxKioskCount.
    /// </summary>
    public async Task CheckTariffKioskCount(UserDomain domain, int newEnabledCount = 0)
    {
        var kioskFeatures = domain.Features.Kiosk;
        if (!kioskFeatures.Available)
            throw new KioskTariffException("Создание киосков запрещено тарифом");
        if (!kioskFeatures.Enabled)
            throw new KioskTariffException("Создание киосков запрещено админом");
        if (await CountUnblockedKiosks(domain) + newEnabledCount > kioskFeatures.MaxKioskCount)
            throw new KioskTariffException("Превышено количество допустимых киосков");
    }

    /// <summary>
    /// Counts active kiosks whose conference status names a room.
    /// </summary>
    public async Task<int> GetActiveKioskCount(string domainId)
    {
        return await _kioskDaemonRepository.GetAll().CountAsync(
            x => x.DomainId == domainId
                 && x.Status == KioskDaemonStatus.Active
                 && x.ConferenceStatus != null
                 && !string.IsNullOrEmpty(x.ConferenceStatus.RoomName));
    }

    public async Task<List<KioskDaemon>> FindWithWallpaper(UserDomain domain, string wallpaperKey)
    {
        return await _kioskDaemonRepository.GetAll()
            .Where(x => x.DomainId == domain.Id && x.Configuration.WallpaperKeys.Any(y => y == wallpaperKey))
            .ToListAsync();
    }

    /// <summary>
    /// Finds kiosks with no wallpaper keys, whether the configuration is missing, the array is null
    /// or the array is empty.
    /// </summary>
    public async Task<List<KioskDaemon>> FindWithoutSpecifiedWallpapers(UserDomain domain)
    {
        var kiosks = await _kioskDaemonRepository.GetAll()
            .Where(k => k.DomainId == domain.Id && (k.Configuration == null || k.Configuration.WallpaperKeys == null || k.Configuration.WallpaperKeys.Length == 0))
            .ToListAsync();
        return kiosks;
    }

    /// <summary>
    /// Pulls every occurrence of the key from the listed kiosks, whatever their domain. A failed
    /// write is only logged.
    /// </summary>
    public async Task DeleteWallpaper(string[] kioskIds, string wallpaperKey)
    {
        await BulkUpdateKiosksField(kioskIds, Builders<KioskDaemon>.Update.Pull(k => k.Configuration.WallpaperKeys, wallpaperKey));
    }

    public async Task<List<KioskDaemon>> FindKiosksWithScreensaver(UserDomain domain, string screensaverKey)
    {
        return await _kioskDaemonRepository.GetAll()
            .Where(kiosk => kiosk.DomainId == domain.Id
                            && kiosk.Configuration != null
                            && kiosk.Configuration.ScreensaverKeys != null
                            && kiosk.Configuration.ScreensaverKeys.Any(key => key == screensaverKey))
            .ToListAsync();
    }

    public async Task DeleteScreensaver(string[] kioskIds, string screensaverKey)
    {
        await BulkUpdateKiosksField(kioskIds, Builders<KioskDaemon>.Update.Pull(k => k.Configuration.ScreensaverKeys, screensaverKey));
    }

    /// <summary>
    /// Moves the listed kiosks of the domain into a group, or out of any group when the key maps to
    /// null. The group must exist in the domain.
    /// </summary>
    public async Task<bool> TryKiosksMoveToGroup(UserDomain domain, HashSet<string> kioskIds, string groupKey)
    {
        // A null internal key skips the group lookup and the update sets GroupKey to null, which
        // removes the kiosks from their group.
        var internalGroupKey = KioskGroupService.GetInternalGroupKey(groupKey);
        KioskGroup group = null;
        if (internalGroupKey != null)
        {
            var groups = await _kioskGroupService.Find(domain.Id);
            group = groups.FirstOrDefault(x => x.GroupKey == internalGroupKey);
            if (group == null)
                throw new KioskGroupNotFoundException(internalGroupKey);
        }

        var filter = Builders<KioskDaemon>.Filter.Where(x => x.DomainId == domain.Id && kioskIds.Contains(x.Id));

        try
        {
            var groupKeyUpdate = Builders<KioskDaemon>.Update.Set(x => x.GroupKey, internalGroupKey);

            await _kioskDaemonRepository.TryUpdateMany(filter, Builders<KioskDaemon>.Update.Combine(groupKeyUpdate));
        }
        catch (MongoBulkWriteException e)
        {
            _log.LogError(e, "Не удалось переместить киоски в группу '{groupTitle}' ({internalGroupKey})", group?.Title, internalGroupKey);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Issues a new token and stores it. After this the kiosk's key is no longer accepted by
    /// GetByToken.
    /// </summary>
    public async Task UpdateToken(KioskDaemon kiosk)
    {
        kiosk.UpdateToken();
        await UpdateKioskField(kiosk.Id, k => k.Token, kiosk.GetToken);
    }

    /// <summary>
    /// Resolves a temporary pairing code to its kiosk. Only the newest code issued for a kiosk is
    /// accepted.
    /// </summary>
    public async Task<KioskDaemon> EnsureByCode(string domainId, string kioskCode)
    {
        var tempKey = await _kioskTempKeyRepository.GetAll().FirstOrDefaultAsync(t => t.DomainId == domainId && t.Key == kioskCode)
                      ?? throw new KioskTempKeyNotFoundException(kioskCode);

        // Any later code for the same kiosk retires this one: if codes A and then B were created,
        // A throws KioskTempKeyExpiredException while B resolves.
        if (await _kioskTempKeyRepository.GetAll().AnyAsync(t => t.KioskId == tempKey.KioskId && t.CreatedAt > tempKey.CreatedAt))
            throw new KioskTempKeyExpiredException(kioskCode);

        var kiosk = await GetById(domainId, tempKey.KioskId)
                    ?? throw new KioskDaemonNotFoundException(tempKey.KioskId, $"Киоск с id {tempKey.KioskId} не найден");

        return kiosk;
    }

    /// <summary>
    /// Counts a skipped occurrence of a recurring meeting on a kiosk. Returns true once the count
    /// reaches the limit and the series should be removed.
    /// </summary>
    public async Task<bool> SaveKioskRecurrenceEventCancellation(
        string domainId,
        string kioskToken,
        string eventId,
        DateTime cancellationLocalDate,
        [CanBeNull] string recurrenceEventId)
    {
        var kiosk = await EnsureByToken(domainId, kioskToken);
        LogTopLevelContextScope.Context.Set("kioskId", kiosk.Id);

        // Both the check-in and recurrence-removal flags must be true; otherwise nothing is
        // counted and only a warning is logged.
        if (kiosk.Configuration.Occupancy?.CheckIn?.IsEnabled == true &&
            kiosk.Configuration.Occupancy?.CheckIn?.IsRemoveRecurrenceEnabled == true)
        {
            // A missing limit defaults to 3 skips.
            var skipLimit = kiosk.Configuration.Occupancy.CheckIn.RecurrenceEventsSkipLimit ?? 3;
            LogTopLevelContextScope.Context.Set("recurrenceEventsSkipLimit", skipLimit).Set("eventId", eventId).Set("cancellationLocalDate", cancellationLocalDate).Set("recurrenceEventId", recurrenceEventId);

            // Skips on non-working days are not counted and return false.
            if (!await IsWorkingDay(cancellationLocalDate))
            {
                _log.LogInformation("Не рабочий день, пропуск встречи из ряда не учитывается");
                return false;
            }

            // Counters are keyed by kiosk and recurring series. A null recurrenceEventId matches a
            // counter stored with a null series id.
            var cancellation = _kioskRecurrenceEventCancellationRepository.GetAll().SingleOrDefault(c => c.KioskId == kiosk.Id && c.RecurrenceEventId == recurrenceEventId);
            if (cancellation == null)
                cancellation = new KioskRecurrenceEventCancellation(domainId, kiosk.Id, eventId, recurrenceEventId, 1, DateTime.UtcNow);
            else
            {
                // The same occurrence reported twice is counted once; the repeat returns false
                // without writing.
                if (cancellation.LastSkippedEventId == eventId)
                {
                    _log.LogInformation("Пропуск этой встречи из ряда уже учитывался, текущее кол-во пропусков {skipCount}", cancellation.SkipCount);
                    return false;
                }

                cancellation.AddSkip(eventId);
            }

            var skipCount = cancellation.SkipCount;
            LogTopLevelContextScope.Context.Set("skipCount", skipCount);
            // With a limit of 3, the first skip creates a counter of 1, the second stores 2, and
            // the third reaches 3, deletes the counter and returns true. With a limit of 1 the
            // first skip returns true and nothing is stored.
            if (skipCount >= skipLimit)
            {
                _log.LogInformation("Кол-во пропущенных встреч из ряда на киоске превысило лимит");
                // A counter without an Id was never saved, so there is nothing to delete.
                if (!string.IsNullOrWhiteSpace(cancellation.Id))
                    await _kioskRecurrenceEventCancellationRepository.DeleteAsync(cancellation);
                return true;
            }

            // An Id tells a stored counter, which is updated, from a new one, which is added.
            if (!string.IsNullOrWhiteSpace(cancellation.Id))
                await _kioskRecurrenceEventCancellationRepository.UpdateAsync(cancellation);
            else
                await _kioskRecurrenceEventCancellationRepository.TryAdd(cancellation);

            _log.LogInformation("Обновлено кол-во пропущенных встреч из ряда на киоске");
        }
        else
            _log.LogWarning("Не включена настройка удаления повторяющихся встреч на киоске");

        return false;
    }

    /// <summary>
    /// Clears the skip counter for one series on the kiosk that owns the token.
    /// </summary>
    public async Task DeleteKioskRecurrenceEventCancellation(string domainId, string kioskToken, string recurrenceEventId)
    {
        var kiosk = await EnsureByToken(domainId, kioskToken);
        await DeleteKioskRecurrenceEventCancellation(kiosk.Id, recurrenceEventId);
    }

    public async Task<KioskDaemon> EnsureByToken(string domainId, string token)
    {
        return await GetByToken(domainId, token) ?? throw new KioskDaemonNotFoundException(token, $"Киоск с токеном {token} не найден");
    }

    /// <summary>
    /// Stores the calibration result and switches on auto screen sharing in the same write.
    /// </summary>
    public async Task UpdateVideoCaptureCalibrationInfo(string domainId, string kioskId, KioskDevice videoCaptureDevice, KioskVideoCaptureDetectionType detectionType)
    {
        var kiosk = await EnsureById(domainId, kioskId);
        var calibrationInfo = new KioskVideoCaptureCalibrationInfo(videoCaptureDevice, detectionType, DateTime.UtcNow);
        // The nested Set writes a path into Configuration.Video.AutoScreenSharing inside the
        // stored document without loading the configuration.
        var updateDefinition = Builders<KioskDaemon>.Update
            .Set(k => k.VideoCaptureCalibrationInfo, calibrationInfo)
            .Set(k => k.Configuration.Video.AutoScreenSharing.IsEnabled, true);

        await UpdateKioskFields(kiosk.Id, updateDefinition);
    }

    public void Dispose()
    {
        _kioskDaemonBatching.Dispose();
    }

    /// <summary>
    /// Looks a kiosk up by key within one domain; the key is lower-cased before matching.
    /// </summary>
    public async Task<KioskDaemon> GetByKey(string domainId, string key)
    {
        key = key.ToLower();
        var kiosk = await _kioskDaemonRepository.GetAll().FirstOrDefaultAsync(x => x.DomainId == domainId && x.Key == key);
        return kiosk;
    }

    /// <summary>
    /// Keeps gadgets in step with the kiosk: a new Blocked status blocks them, and leaving Blocked
    /// unblocks them. Other transitions do nothing.
    /// </summary>
    private async Task NotifyStatusUpdate(KioskDaemon kioskDaemon, KioskDaemonStatus oldStatus)
    {
        if (kioskDaemon.Status == KioskDaemonStatus.Blocked)
            await _kioskGadgetService.BlockGadgetsByKiosk(kioskDaemon.DomainId, kioskDaemon.Id);
        if (oldStatus == KioskDaemonStatus.Blocked && kioskDaemon.Status != KioskDaemonStatus.Blocked)
            await _kioskGadgetService.UnblockGadgetsByKiosk(kioskDaemon.DomainId, kioskDaemon.Id);
    }

    /// <summary>
    /// Builds the shared filter query for Search and Count from the request, starting from the
    /// domain's kiosks.
    /// </summary>
    private IQueryable<KioskDaemon> SearchInternal(UserDomain domain, SearchKioskRequest searchKioskRequest)
    {
        var kiosks = _kioskDaemonRepository.GetAll().Where(x => x.DomainId == domain.Id);

        // A typed StatusValue takes precedence; the Status string is parsed only when StatusValue
        // is null.
        var enumFilter = searchKioskRequest.StatusValue == null
            ? null
            : new EnumFieldFilter<KioskDaemonStatus>(searchKioskRequest.StatusValue);
        enumFilter ??= EnumFieldFilter<KioskDaemonStatus>.Parse(searchKioskRequest.Status);

        if (enumFilter != null)
            kiosks = enumFilter.ApplyTo(kiosks, x => x.Status);

        var stringArrayFieldFilter = StringArrayFieldFilter.Parse(searchKioskRequest.Version);
        if (stringArrayFieldFilter != null)
            kiosks = stringArrayFieldFilter.ApplyTo(kiosks, x => x.Version);

        if (searchKioskRequest.GroupKey != null)
            kiosks = kiosks.Where(x => x.GroupKey == searchKioskRequest.GroupKey);

        if (searchKioskRequest.ComplexSearch != null)
        {
            // The text search is case-insensitive and matches Title, Description or MachineName,
            // skipping null fields.
            kiosks = kiosks.Where(x => x.Title != null && x.Title.ToLowerInvariant().Contains(searchKioskRequest.ComplexSearch.ToLowerInvariant())
                                       || x.Description != null && x.Description.ToLowerInvariant().Contains(searchKioskRequest.ComplexSearch.ToLowerInvariant())
                                       || x.MachineName != null && x.MachineName.ToLowerInvariant().Contains(searchKioskRequest.ComplexSearch.ToLowerInvariant()));
        }

        return kiosks;
    }

    /// <summary>
    /// Creates the kiosk-type user that carries the kiosk's title and calendar mailbox. The mailbox
    /// must not belong to any other user.
    /// </summary>
    private async Task<User> CreateKioskUser(UserDomain domain, string title, string calendarMailbox)
    {
        await CheckCalendarUnique(domain, calendarMailbox, null);
        // The id is "kiosk:" followed by a 10-character generated id.
        var userId = $"kiosk:{IdGenerator.Generate(10)}";

        var user = User.Create(domain, userId, string.Empty, title, string.Empty, string.Empty, string.Empty, calendarMailbox, string.Empty, string.Empty, type: UserType.Kiosk);
        await _usersService.CreateUser(user);
        return user;
    }

    /// <summary>
    /// Copies the kiosk's title and mailbox onto its user. Throws when the user is missing or is
    /// not a kiosk user.
    /// </summary>
    private async Task UpdateKioskUser(UserDomain domain, string userId, string title, string calendarMailbox)
    {
        var user = await EnsureKioskUserById(userId);

        // The uniqueness check runs only when the lower-cased mailbox differs from the stored
        // email, and excludes this user.
        if (user.Email != calendarMailbox?.ToLowerInvariant())
            await CheckCalendarUnique(domain, calendarMailbox, userId);

        user.Modify(title: title);
        user.UpdateEmail(calendarMailbox);

        await _usersService.UpdateUser(user);
    }

    /// <summary>
    /// Throws KioskUserAlreadyExistsException when another user already has the mailbox. A blank
    /// mailbox is never checked.
    /// </summary>
    private async Task CheckCalendarUnique(UserDomain domain, string calendarMailbox, string selfUserId)
    {
        if (string.IsNullOrWhiteSpace(calendarMailbox))
            return;

        var emailUsers = await _usersService.GetByEmails(domain, new[] { calendarMailbox });
        // Passing selfUserId null makes any user with the mailbox a conflict, which is how new
        // kiosk users are checked.
        if (emailUsers.Any(u => u.Id != selfUserId))
            throw new KioskUserAlreadyExistsException(calendarMailbox);
    }

    /// <summary>
    /// Loads a user and requires it to be a kiosk user; a null user also throws.
    /// </summary>
    private async Task<User> EnsureKioskUserById(string userId)
    {
        var user = await _usersService.GetById(userId);

        if (user is not { Type: UserType.Kiosk })
            throw new KioskUserNotFoundException(userId);

        return user;
    }

    /// <summary>
    /// Marks the kiosk user deleted instead of removing it; a missing user is ignored.
    /// </summary>
    private async Task DeleteKioskUser(UserDomain domain, string userId)
    {
        var user = await _usersService.GetById(userId);

        if (user == null)
            return;
        // Clearing the email frees the mailbox, because CheckCalendarUnique finds users by email.
        user.UpdateEmail(null);
        user.Delete();
        await _usersService.UpdateUser(user);

        // Removing roles may fail without undoing the deletion; a failure is logged as a warning.
        try
        {
            await _userRolesService.DeleteUserFromRoles(domain, user.Id, AuditLogInfo.Create(_log));
        }
        catch (Exception e)
        {
            _log.LogWarning(e, "Не удалось удалить роли пользователя {userId}", user.Id);
        }
    }

    /// <summary>
    /// Counts every kiosk in the domain whose status is not Blocked, including those not yet
    /// activated.
    /// </summary>
    private async Task<int> CountUnblockedKiosks(UserDomain domain)
    {
        return await _kioskDaemonRepository.GetAll().CountAsync(x => x.DomainId == domain.Id && x.Status != KioskDaemonStatus.Blocked);
    }

    /// <summary>
    /// Called by the batching processor with the kiosks queued by Heartbeat. Their ids are
    /// deduplicated into a set and all get one shared timestamp.
    /// </summary>
    private Task KioskBatchUpdateProcess(ICollection<KioskDaemon> entitiesToProcess)
    {
        var kioskIds = entitiesToProcess.Select(x => x.Id).ToHashSet();
        // The timestamp is taken when the batch runs, so it can trail a heartbeat by up to the
        // batch interval.
        var updateDefinition = Builders<KioskDaemon>.Update.Set(x => x.LastActivityDate, DateTime.UtcNow);
        return BulkUpdateKiosksField(kioskIds, updateDefinition);
    }

    /// <summary>
    /// Writes one field by id, taking the value from the factory, and throws KioskUpdateException
    /// when the repository reports failure.
    /// </summary>
    private async Task UpdateKioskField<TField>(string kioskId, Expression<Func<KioskDaemon, TField>> field, Func<TField> valueFactory, CancellationToken cancellationToken = default)
    {
        var isSuccessful = await _kioskDaemonRepository.TryUpdateOne(kioskId, field, valueFactory, cancellationToken);
        if (!isSuccessful)
            throw new KioskUpdateException(kioskId);
    }

    /// <summary>
    /// Applies a prepared update to one kiosk and throws KioskUpdateException when the repository
    /// reports failure.
    /// </summary>
    private async Task UpdateKioskFields(string kioskId, UpdateDefinition<KioskDaemon> updateDefinition, CancellationToken cancellationToken = default)
    {
        var isSuccessful = await _kioskDaemonRepository.TryUpdateOne(kioskId, updateDefinition, cancellationToken);
        if (!isSuccessful)
            throw new KioskUpdateException(kioskId);
    }

    /// <summary>
    /// Lists the fields ModifyForSync can set. Status and Priority are included so the tariff path
    /// in Sync saves the Blocked status.
    /// </summary>
    private static UpdateDefinition<KioskDaemon> GetKioskUpdateDefinitionForSync(KioskDaemon dbKioskDaemon)
    {
        var update = Builders<KioskDaemon>.Update
            .Set(k => k.MachineName, dbKioskDaemon.MachineName)
            .Set(k => k.Version, dbKioskDaemon.Version)
            .Set(k => k.FrontVersion, dbKioskDaemon.FrontVersion)
            .Set(k => k.CameraDevices, dbKioskDaemon.CameraDevices)
            .Set(k => k.MicrophoneDevices, dbKioskDaemon.MicrophoneDevices)
            .Set(k => k.SpeakerDevices, dbKioskDaemon.SpeakerDevices)
            .Set(k => k.ScreenDevices, dbKioskDaemon.ScreenDevices)
            .Set(k => k.LastActivityDate, dbKioskDaemon.LastActivityDate)
            .Set(k => k.Status, dbKioskDaemon.Status)
            .Set(k => k.Priority, dbKioskDaemon.Priority)
            .Set(k => k.Platform, dbKioskDaemon.Platform)
            .Set(k => k.MobileAudioDevices, dbKioskDaemon.MobileAudioDevices);
        return update;
    }

    /// <summary>
    /// Applies one update to all listed kiosks across domains. Unlike the single-kiosk helpers, a
    /// failure is logged, not thrown.
    /// </summary>
    private async Task BulkUpdateKiosksField(IReadOnlyCollection<string> kioskIds, UpdateDefinition<KioskDaemon> updateDefinition, CancellationToken cancellationToken = default)
    {
        var isSuccessful = await _kioskDaemonRepository.TryUpdateMany(x => kioskIds.Contains(x.Id), updateDefinition, cancellationToken);
        if (!isSuccessful)
            _log.LogWarning("Ошибка при обновлении списка киосков {kioskIds}", kioskIds);
    }

    /// <summary>
    /// Removes every counter for one kiosk and series, then logs the removal.
    /// </summary>
    private async Task DeleteKioskRecurrenceEventCancellation(string kioskId, string recurrenceEventId)
    {
        await _kioskRecurrenceEventCancellationRepository.DeleteAllAsync(c => c.KioskId == kioskId && c.RecurrenceEventId == recurrenceEventId);
        _log.LogInformation("Удалена запись о кол-во пропусков встреч из ряда {recurrenceEventId} на киоске {kioskId}", recurrenceEventId, kioskId);
    }

    /// <summary>
    /// Removes skip counters for the given kiosks within the domain. The params collection lets
    /// Update pass a single id.
    /// </summary>
    private async Task DeleteKioskRecurrenceEventsCancellations(string domainId, params IReadOnlyCollection<string> kioskIds)
    {
        await _kioskRecurrenceEventCancellationRepository.DeleteAllAsync(c => c.DomainId == domainId && kioskIds.Contains(c.KioskId));
        _log.LogInformation("Удалены записи о кол-во пропусков встреч из ряда на киосках {kioskIds}", kioskIds);
    }

    /// <summary>
    /// Decides whether a date is a working day, preferring the production calendar for its year and
    /// falling back to weekends.
    /// </summary>
    private async Task<bool> IsWorkingDay(DateTime date)
    {
        date = date.Date;
        var productionCalendarDaysForYear = await _talkNormativApiClient.GetProductionCalendarDaysForYear(date.Year);
        // Only the date part is compared, and a null calendar result leads to the weekday
        // fallback.
        var dayInfo = productionCalendarDaysForYear?.FirstOrDefault(v => v.Date.Date == date);
        if (dayInfo != null)
            return dayInfo.Is(DayAttribute.Workday);
        // Without calendar data, Saturday and Sunday are non-working and every other day is a
        // working day; with data, a Saturday marked as a workday counts as working.
        return date.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday);
    }

    private readonly IKioskRepository _kioskDaemonRepository;
    private readonly IKioskGadgetService _kioskGadgetService;
    private readonly IUsersService _usersService;
    private readonly ILogger<KioskDaemonService> _log;
    private readonly IUserRolesService _userRolesService;
    /// <summary>
    /// Collects kiosks from Heartbeat and flushes them to KioskBatchUpdateProcess on its timer;
    /// disposed in Dispose.
    /// </summary>
    private readonly DbEntitiesBatchingProcessor<KioskDaemon> _kioskDaemonBatching;
    private readonly IKioskGroupService _kioskGroupService;
    private readonly IRepository<KioskTempKey> _kioskTempKeyRepository;
    private readonly IKioskRecurrenceEventCancellationRepository _kioskRecurrenceEventCancellationRepository;
    private readonly ITalkNormativApiClient _talkNormativApiClient;
}
