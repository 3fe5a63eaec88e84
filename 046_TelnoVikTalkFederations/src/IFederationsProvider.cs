/*
 * Declares async lookups of federations in a domain: all of them, those in one status, or those
 * matching given keys.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public interface IFederationsProvider
    {
        /// <summary>
        /// The annotations promise a non-null task whose array has no null items.
        /// </summary>
        [NotNull]
        [ItemNotNull]
        Task<Federation[]> GetAll(string domainId);

        [NotNull]
        [ItemNotNull]
        Task<Federation[]> Get(string domainId, FederationStatus status);

        Task<Federation[]> GetByKeys(string domainId, [NotNull, ItemNotNull] string[] federationKeys, bool includeRemoved);
    }
}
