/*
 * Declares the asynchronous operations on the host pool: creating and deleting host records,
 * looking them up by id, host name, activity or connection state, changing properties, statistics
 * and the active flag, marking hosts as connected or disconnected clients, and counting available
 * and active Mcu capacity.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Broadcasting.HostPool.Domain;

namespace TelnoVik.Talk.Broadcasting.HostPool
{
    public interface IBroadcastingHostPoolService
    {
        Task<BroadcastingHostInfo> CreateHost(BroadcastingHostInfo host);
        Task DeleteHost(BroadcastingHostInfo host);
        Task<BroadcastingHostInfo[]> GetActiveHosts();
        Task<BroadcastingHostInfo[]> GetAllHosts();
        Task<List<BroadcastingHostInfo>> FindHostsByHostName(string[] hostNames);
        /// <summary>
        /// The nullable result leaves room for no host matching the id or name.
        /// </summary>
        Task<BroadcastingHostInfo?> GetById(string id);
        Task<BroadcastingHostInfo?> GetByHostName(string hostName);
        Task PatchHostProperties(BroadcastingHostInfo host);
        Task UpdateStatistics(BroadcastingHostInfo host, BroadcastingHostStatistics statistics);
        Task SetActiveProperties(BroadcastingHostInfo host, bool active);
        Task SetAsConnectedClientHost(string hostName);
        Task SetAsDisconnectedClientHost(string hostName);
        Task<BroadcastingHostInfo[]> GetConnectedClientHosts();
        Task<int> CalculateAvailableMcuCount();
        Task<int> CalculateActiveMcuCount();
    }
}
