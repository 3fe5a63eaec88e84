/*
 * Declares async operations to create, find, update, remove and change the status of federations,
 * mostly addressed by domain id and federation key. Single-item lookups are annotated so their
 * result may be null.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Talk.Federations.Entities;
using TelnoVik.Talk.Federations.StatusConverters;
using TelnoVik.Talk.Federations.StatusConverters.Params;

namespace TelnoVik.Talk.Federations
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IFederationsService
    {
        Task<Federation> Create(Federation federation);

        [ItemCanBeNull]
        Task<Federation> Get(string domainId, string federationKey, bool includeRemoved = false);

        Task<Federation[]> GetByKeys(string domainId, [NotNull, ItemNotNull] string[] federationKey, bool includeRemoved);

        [ItemCanBeNull]
        Task<Federation> GetByAddress(string domainId, string federationDomainAddress);

        Task UpdateErrorCode(string domainId, string federationKey, string errorCode);
        Task UpdateDomain(string domainId, string federationKey, FederationDomainInfo domainInfo);

        [ItemCanBeNull]
        Task<Federation> EnsureByKey(string domainId, string federationKey);

        /// <summary>
        /// A null status, the default, places no status filter in the call.
        /// </summary>
        Task<Federation[]> Get(string domainId, FederationStatus? status = null, bool includeRemoved = false);
        /// <summary>
        /// This lookup takes no domain id, unlike the other lookups.
        /// </summary>
        Task<Federation[]> Get(FederationStatus[] statuses);

        Task Remove(string domainId, string federationKey, string userId);
        /// <summary>
        /// It works on a federation object and returns a Federation.
        /// </summary>
        Task<Federation> MoveToStatus(Federation federation, FederationStatusUpdate statusUpdate);
        /// <summary>
        /// It works by key and reports its outcome as a bool, using a separate force update type.
        /// </summary>
        Task<bool> TryForceMoveToStatus(string domainId, string federationKey, FederationForceStatusUpdate statusUpdate);
        Task UpdateSyncDateTime(string domainId, string federationKey);
        Task UpdateFederationDomainAddress(string domainId, string federationKey, string federationDomainAddress);
        Task UpdateFederationDomainNeedsCalendarSync(string domainId, string federationKey, bool federationDomainNeedsCalendarSync);
    }
}
