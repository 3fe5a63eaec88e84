/*
 * Stores and reads federation records for a domain through an extended repository, and publishes a
 * FederationStatusChangedEvent whenever a federation is created or its status changes. Lookups
 * match DomainId together with the federation Key, or DomainId together with the federation domain
 * address. Normal status moves go through the injected status updater, save the whole object with
 * UpdateAsync and then announce the change. Forced moves instead run one conditional update on the
 * stored status and announce only when it matched. Field setters and Remove write single fields by
 * filter and send no event.
 */
using System.Linq.Expressions;

using Backyard.Data;
using Backyard.Data.Extensions;
using Backyard.Messaging;

using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.Events;
using TelnoVik.Talk.Federations.Extensions;
using TelnoVik.Talk.Federations.StatusConverters;
using TelnoVik.Talk.Federations.StatusConverters.Params;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;

namespace TelnoVik.Talk.Federations
{
    public class FederationsService : IFederationsService
    {
        private readonly IExtendedRepository<Federation> _repository;
        private readonly IFederationStatusUpdater _statusUpdater;
        private readonly IMessageSender _messageSender;
        private readonly ILogger<FederationsService> _logger;

        public FederationsService(
            IExtendedRepository<Federation> repository,
            IFederationStatusUpdater statusUpdater,
            IMessageSender messageSender,
            ILogger<FederationsService> logger)
        {
            _repository = repository;
            _statusUpdater = statusUpdater;
            _messageSender = messageSender;
            _logger = logger;
        }

        /// <summary>
        /// Persists first and publishes afterwards, so a failed TryAdd throws BadRequestException
        /// and no event goes out. The event is built from the object as passed in, including its
        /// Status and StatusInfo.
        /// </summary>
        public async Task<Federation> Create(Federation federation)
        {
            _logger.LogInformation("Добавление новой федерации {federationKey} {federationDomainAddress}", federation.Key, federation.FederationDomainAddress);
            if (!await _repository.TryAdd(federation))
                throw new BadRequestException(ErrorCodes.Federations.CreationError, "Не смогли создать федерацию с заданными настройками");

            await PublishFederationChangeEvent(federation, isForceChanged : false);

            return federation;
        }

        /// <summary>
        /// Matches on both DomainId and Key, so the same key in another domain is never returned.
        /// ExcludeRemoved is applied unless includeRemoved is true, and if several documents match
        /// only the first one found comes back.
        /// </summary>
        public async Task<Federation?> Get(string domainId, string federationKey, bool includeRemoved)
        {
            var query = _repository.GetAll().Where(x => x.DomainId == domainId && x.Key == federationKey);
            if (!includeRemoved)
                query = query.ExcludeRemoved();

            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Filters the same way as Get, but for a set of keys. Keys with no match are simply
        /// absent, so the result can be shorter than federationKey.
        /// </summary>
        public async Task<Federation[]> GetByKeys(string domainId, string[] federationKey, bool includeRemoved)
        {
            var query = _repository.GetAll().Where(x => x.DomainId == domainId && federationKey.Contains(x.Key));
            if (!includeRemoved)
                query = query.ExcludeRemoved();

            return await query.ToArrayAsync();
        }

        /// <summary>
        /// ExcludeRemoved is always applied because there is no includeRemoved switch here; the
        /// result is null when nothing in the domain matches the address.
        /// </summary>
        public async Task<Federation?> GetByAddress(string domainId, string federationDomainAddress)
        {
            var query = _repository.GetAll()
                                   .Where(x => x.DomainId == domainId && x.FederationDomainAddress == federationDomainAddress)
                                   .ExcludeRemoved();

            return await query.FirstOrDefaultAsync();
        }

        /// <summary>
        /// Writes only ErrorCode on the federation matched by domain and key, passing the value as
        /// given, null included; status and other fields stay as stored.
        /// </summary>
        public async Task UpdateErrorCode(string domainId, string federationKey, string? errorCode)
        {
            KeyValuePair<Expression<Func<Federation, object>>, object>[] updateExpressions =
            {
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.ErrorCode, errorCode),
            };

            await _repository.FindOneAndUpdate(x => x.DomainId == domainId && x.Key == federationKey, updateExpressions);
        }

        /// <summary>
        /// Replaces Domain with domainInfo as given, null included, whereas the status updaters
        /// leave Domain unchanged when theirs is null.
        /// </summary>
        public async Task UpdateDomain(string domainId, string federationKey, FederationDomainInfo? domainInfo)
        {
            KeyValuePair<Expression<Func<Federation, object>>, object>[] updateExpressions =
            {
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.Domain, domainInfo),
            };

            await _repository.FindOneAndUpdate(x => x.DomainId == domainId && x.Key == federationKey, updateExpressions);
        }

        /// <summary>
        /// Calls Get with includeRemoved false, so a removed federation raises NotFoundException
        /// just like an absent one.
        /// </summary>
        public async Task<Federation> EnsureByKey(string domainId, string federationKey)
        {
            var federation = await Get(domainId, federationKey, includeRemoved : false);
            if (federation == null)
                throw new NotFoundException(ErrorCodes.Common.EntityNotFound, "Федерация не найдена");

            return federation;
        }

        /// <summary>
        /// A null status means no status filter: for example, Get(d) returns every federation of d
        /// that ExcludeRemoved keeps, and Get(d, s) returns only those with Status s.
        /// </summary>
        public async Task<Federation[]> Get(string domainId, FederationStatus? status = null, bool includeRemoved = false)
        {
            var query = _repository.GetAll().Where(x => x.DomainId == domainId);
            if (!includeRemoved)
                query = query.ExcludeRemoved();

            if (status.HasValue)
            {
                query = query.Where(x => x.Status == status.Value);
            }

            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Searches across all domains for any of the given statuses, always with ExcludeRemoved;
        /// an empty statuses array matches nothing.
        /// </summary>
        public async Task<Federation[]> Get(FederationStatus[] statuses)
        {
            var query = _repository.GetAll().Where(x => statuses.Contains(x.Status)).ExcludeRemoved();

            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Sets IsRemoved, RemovedDate and RemovedByUserId rather than deleting the document. A
        /// federation the lookup does not find (it excludes removed ones) returns quietly. One
        /// whose CanDelete is false raises BadRequestException, which is logged at Warning with its
        /// key and status.
        /// </summary>
        public async Task Remove(string domainId, string federationKey, string userId)
        {
            var federation = await Get(domainId, federationKey, includeRemoved : false);
            if (federation == null) return;

            if (!federation.CanDelete())
                throw new BadRequestException(
                    uiErrorCode : ErrorCodes.Federations.InvalidStatusError,
                    uiMessage : $"Нельзя удалить федерацию в текущем статусе",
                    logSeverity : LogLevel.Warning,
                    logMessageTemplate : "Нельзя удалить федерацию {federationKey} в статусе {federationStatus}",
                    logMessageParameters : new object[] {federationKey, federation.Status}
                );

            KeyValuePair<Expression<Func<Federation, object>>, object>[] updateExpressions =
            {
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.IsRemoved, true),
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.RemovedDate, DateTime.UtcNow),
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.RemovedByUserId, userId),
            };
            // The write matches by domain and key only; the status checked above is not part of
            // this filter.
            await _repository.FindOneAndUpdate(x => x.DomainId == domainId && x.Key == federationKey, updateExpressions);
        }

        /// <summary>
        /// The updater builds the new state from the passed federation and statusUpdate without
        /// reading the store. The result is saved whole with UpdateAsync, and only then announced
        /// with IsForce false. With FederationStatusUpdater, an unregistered statusUpdate type
        /// throws before anything is written.
        /// </summary>
        public async Task<Federation> MoveToStatus(Federation federation, FederationStatusUpdate statusUpdate)
        {
            _logger.LogInformation("Смена статуса федерации с {federationStatus} на {newFederationStatus}", federation.Status, statusUpdate.TargetStatus);
            var updatedFederation = _statusUpdater.Update(federation, statusUpdate);

            _logger.LogInformation("Статус федерации изменен на  {federationStatus}", updatedFederation.Status);
            await _repository.UpdateAsync(updatedFederation);

            await PublishFederationChangeEvent(updatedFederation, isForceChanged : false);

            return updatedFederation;
        }

        /// <summary>
        /// Works as a compare-and-set: the single update matches only while the stored Status still
        /// equals FromStatus. If another writer has already moved it, nothing changes and false is
        /// returned. On success, Status, StatusInfo and LastFederationSyncUpdate are written, and
        /// an IsForce event is sent that is built from statusUpdate rather than from a reloaded
        /// document.
        /// </summary>
        public async Task<bool> TryForceMoveToStatus(string domainId, string federationKey, FederationForceStatusUpdate statusUpdate)
        {
            var gettingUpdatedFederationFilter =
                Builders<Federation>.Filter.Eq(f => f.DomainId, domainId)
                & Builders<Federation>.Filter.Eq(f => f.Key, federationKey)
                & Builders<Federation>.Filter.Eq(f => f.Status, statusUpdate.FromStatus);

            var updateFederationStatusFields = Builders<Federation>.Update.Combine(
                Builders<Federation>.Update.Set(x => x.Status, statusUpdate.ToStatus),
                Builders<Federation>.Update.Set(x => x.LastFederationSyncUpdate, DateTime.UtcNow),
                Builders<Federation>.Update.Set(x => x.StatusInfo, statusUpdate.StatusInfo)
            );

            var updated = await _repository.TryUpdateOne(gettingUpdatedFederationFilter, updateFederationStatusFields);
            if (updated)
            {
                await _messageSender.PublishEventAsync<FederationStatusChangedEvent>(new FederationStatusChangedEvent
                {
                    DomainId = domainId,
                    FederationKey = federationKey,
                    ChangedStatus = new ChangedFederationStatus
                    {
                        Status = statusUpdate.ToStatus,
                        ChangedByCurrentDomain = statusUpdate.StatusInfo.ChangedByCurrentDomain,
                        StatusChangeReason = statusUpdate.StatusInfo.StatusChangeReason
                    },
                    IsForce = true
                });
            }

            return updated;
        }

        /// <summary>
        /// Stamps LastFederationSync with the current UTC time. This is a different field from
        /// LastFederationSyncUpdate, which forced status moves set.
        /// </summary>
        public async Task UpdateSyncDateTime(string domainId, string federationKey)
        {
            KeyValuePair<Expression<Func<Federation, object>>, object>[] updateExpressions =
            {
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.LastFederationSync, DateTime.UtcNow),
            };

            await _repository.FindOneAndUpdate(x => x.DomainId == domainId && x.Key == federationKey, updateExpressions);
        }

        /// <summary>
        /// Copies the federation's current Status and StatusInfo into the event. Both callers in
        /// this class pass isForceChanged false, while TryForceMoveToStatus builds its own event
        /// with IsForce true.
        /// </summary>
        private async Task PublishFederationChangeEvent(Federation federation, bool isForceChanged)
        {
            await _messageSender.PublishEventAsync<FederationStatusChangedEvent>(new FederationStatusChangedEvent
            {
                DomainId = federation.DomainId,
                FederationKey = federation.Key,
                ChangedStatus = new ChangedFederationStatus
                {
                    Status = federation.Status,
                    ChangedByCurrentDomain = federation.StatusInfo.ChangedByCurrentDomain,
                    StatusChangeReason = federation.StatusInfo.StatusChangeReason
                },
                IsForce = isForceChanged
            });
        }

        /// <summary>
        /// Writes the address that GetByAddress matches on; the value goes in as given, null
        /// included.
        /// </summary>
        public async Task UpdateFederationDomainAddress(string domainId, string federationKey, string? federationDomainAddress)
        {
            KeyValuePair<Expression<Func<Federation, object>>, object>[] updateExpressions =
            {
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.FederationDomainAddress, federationDomainAddress)
            };

            await _repository.FindOneAndUpdate(x => x.DomainId == domainId && x.Key == federationKey, updateExpressions);
        }

        /// <summary>
        /// Overwrites this one flag by domain and key; ActiveStatusUpdater also sets the same field
        /// from its NeedsCalendarSync.
        /// </summary>
        public async Task UpdateFederationDomainNeedsCalendarSync(string domainId, string federationKey, bool federationDomainNeedsCalendarSync)
        {
            KeyValuePair<Expression<Func<Federation, object>>, object>[] updateExpressions =
            {
                new KeyValuePair<Expression<Func<Federation, object>>, object>(x => x.FederationDomainNeedsCalendarSync, federationDomainNeedsCalendarSync)
            };

            await _repository.FindOneAndUpdate(x => x.DomainId == domainId && x.Key == federationKey, updateExpressions);
        }
    }
}
