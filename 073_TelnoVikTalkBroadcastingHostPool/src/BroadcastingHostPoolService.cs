/*
 * Keeps the pool of broadcasting host records in a versioned repository and answers queries over
 * it. Writes either go through UpdatePropertiesAsync, or go straight to the repository with no
 * audit entry. UpdatePropertiesAsync reads the stored record first, applies a field-by-field
 * update and then writes an audit event that diffs the old record against the new one. The direct
 * writes cover statistics, activation and the client-connection flag. Create and delete write
 * their own audit events. Read methods filter the full host set by activity, host name, Id or
 * statistics freshness, and two methods derive MCU counts from the active hosts' CPU figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Backyard.Data.Extensions;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.AuditLog.Entities;
using TelnoVik.Talk.AuditLog.Extensions;
using TelnoVik.Talk.AuditLog.Services;
using TelnoVik.Talk.Broadcasting.HostPool.Domain;
using Talk.Platform.Common.Compare;
using Talk.Platform.Common.Compare.Model;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Broadcasting.HostPool
{
    internal class BroadcastingHostPoolService : IBroadcastingHostPoolService
    {
        public BroadcastingHostPoolService(IVersionRepository<BroadcastingHostInfo> hosts, IAuditLogWriter auditLogWriter, ILogger<BroadcastingHostPoolService> logger, IObjectComparer objectComparer)
        {
            _hosts = hosts;
            _auditLogWriter = auditLogWriter;
            _logger = logger;
            _objectComparer = objectComparer;
        }

        /// <summary>
        /// Stores the host, then audits it against an empty BroadcastingHostInfo, so every field
        /// that differs from its default shows as changed. The same object that was passed in is
        /// returned.
        /// </summary>
        public async Task<BroadcastingHostInfo> CreateHost(BroadcastingHostInfo host)
        {
            await _hosts.AddAsync(host);
            LogAuditBroadcastingHostChanges(host: new BroadcastingHostInfo { },
                                            modifyHost: host,
                                            auditLogEventType: AuditLogEventType.CreateBroadcastingHost);
            return host;
        }

        /// <summary>
        /// The delete audit carries only the host name, or an empty string when the name is null,
        /// since there is no second object to diff against.
        /// </summary>
        public async Task DeleteHost(BroadcastingHostInfo host)
        {
            await _hosts.DeleteAsync(host);
            LogAuditBroadcastingHostChanges(auditLogEventType: AuditLogEventType.DeleteBroadcastingHost,
                                            broadcastingHostAddress: host.HostName ?? string.Empty);
        }

        /// <summary>
        /// Filters on Active in the query and materializes the result; CalculateAvailableMcuCount
        /// and CalculateActiveMcuCount both build on this list.
        /// </summary>
        public async Task<BroadcastingHostInfo[]> GetActiveHosts()
        {
            return await _hosts.GetAll()
                               .Where(x => x.Active)
                               .ToArrayAsync();
        }

        public async Task<BroadcastingHostInfo[]> GetAllHosts()
        {
            return await _hosts.GetAll().ToArrayAsync();
        }

        /// <summary>
        /// Returns every host whose name is in hostNames; an empty array yields an empty list, and
        /// names with no record are simply absent from the result.
        /// </summary>
        public async Task<List<BroadcastingHostInfo>> FindHostsByHostName(string[] hostNames)
        {
            return await _hosts.GetAll().Where(h => hostNames.Contains(h.HostName)).ToListAsync();
        }

        /// <summary>
        /// FirstOrDefaultAsync yields null when no record has this Id; UpdatePropertiesAsync uses
        /// this read to capture the state before an update.
        /// </summary>
        public Task<BroadcastingHostInfo> GetById(string id)
        {
            return _hosts.GetAll()
                         .FirstOrDefaultAsync(h => h.Id == id);
        }

        /// <summary>
        /// Matches the exact HostName and yields null when there is none; if several records share
        /// a name, only one is returned.
        /// </summary>
        public Task<BroadcastingHostInfo> GetByHostName(string hostName)
        {
            return _hosts.GetAll()
                         .FirstOrDefaultAsync(h => h.HostName == hostName);
        }

        /// <summary>
        /// Overwrites exactly these seven configuration fields from the supplied object and leaves
        /// the rest as stored, including statistics and the client-connection flag. The change is
        /// audited through UpdatePropertiesAsync.
        /// </summary>
        public async Task PatchHostProperties(BroadcastingHostInfo host)
        {
            KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>[] expressionsDict =
            {
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.Active, host.Active),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.TotalCpuPercent, host.TotalCpuPercent),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.MaxCpuToUse, host.MaxCpuToUse),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.ApproximateVideoCpuPercent, host.ApproximateVideoCpuPercent),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.ApproximateAudioCpuPercent, host.ApproximateAudioCpuPercent),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.Tags, host.Tags),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.HostName, host.HostName)
            };
            await UpdatePropertiesAsync(host, expressionsDict);
        }

        /// <summary>
        /// Writes the reported CPU usage and task count plus a UTC timestamp taken here, not one
        /// from the statistics object. No audit entry is written. GetConnectedClientHosts relies on
        /// that timestamp.
        /// </summary>
        public async Task UpdateStatistics(BroadcastingHostInfo host, BroadcastingHostStatistics statistics)
        {
            KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>[] expressionsDict =
            {
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.CurrentCpuUsage, statistics.CurrentCpuUsage),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.ExecutionTasksCount, statistics.ExecutionTasksCount),
                    new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.StatisticsUpdateTime, DateTime.UtcNow)
            };

            await UpdatePropertiesAsync(host, expressionsDict, logAudit: false);
        }

        public async Task SetActiveProperties(BroadcastingHostInfo host, bool active)
        {
            // Activation writes Active directly, with no prior read and no audit event.
            if (active)
            {
                KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>[] expressionsDict =
                {
                        new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.Active, true)
                };
                await _hosts.UpdateOne<object>(host.Id, expressionsDict);
            }
            else
            {
                // Deactivation also zeroes CurrentCpuUsage and is audited. The diff compares the
                // stored record with the caller's host object, not with the two values written
                // here.
                KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>[] expressionsDict =
                {
                        new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.Active, false),
                        new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.CurrentCpuUsage, 0)
                };
                await UpdatePropertiesAsync(host, expressionsDict);
            }
        }

        public async Task SetAsConnectedClientHost(string hostName)
        {
            // Selects the record by host name rather than by Id and only sets IsConnectedClient;
            // no audit event is written.
            await _hosts.FindOneAndUpdate<object>(h => h.HostName == hostName,
                                                  new[]
                                                  {
                                                          new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.IsConnectedClient, true)
                                                  });
        }

        public async Task SetAsDisconnectedClientHost(string hostName)
        {
            // Same lookup by host name as SetAsConnectedClientHost, clearing the flag instead;
            // also unaudited.
            await _hosts.FindOneAndUpdate<object>(h => h.HostName == hostName,
                                                  new[]
                                                  {
                                                          new KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>(x => x.IsConnectedClient, false)
                                                  });
        }

        public async Task<BroadcastingHostInfo[]> GetConnectedClientHosts()
        {
            // A host counts only if it is active, flagged as a connected client, and had its
            // statistics written by UpdateStatistics within the last 90 seconds. For example, a
            // host updated 60 seconds ago is included and one updated 100 seconds ago is excluded.
            return await _hosts.GetAll()
                               .Where(h => h.Active && h.IsConnectedClient && h.StatisticsUpdateTime > DateTime.UtcNow.Add(TimeSpan.FromSeconds(-90)))
                               .ToArrayAsync();
        }

        public async Task<int> CalculateAvailableMcuCount()
        {
            var hosts = await GetActiveHosts();
            // For each host, the spare CPU (MaxCpuToUse minus CurrentCpuUsage) is divided by the
            // per-video CPU estimate and truncated by integer division. Hosts with a zero estimate
            // add nothing, which avoids division by zero. Example: a maximum of 80 with 35 used
            // and 20 per video gives 45 / 20 = 2.
            var availableMcuCount = hosts.Sum(x => x.ApproximateVideoCpuPercent == 0 ? 0 : (x.MaxCpuToUse - x.CurrentCpuUsage) / x.ApproximateVideoCpuPercent);
            return availableMcuCount;
        }

        public async Task<int> CalculateActiveMcuCount()
        {
            var hosts = await GetActiveHosts();
            // Sums the task counts last written by UpdateStatistics across the active hosts.
            var activeMcuCount = hosts.Sum(x => x.ExecutionTasksCount);
            return activeMcuCount;
        }

        /// <summary>
        /// Diffs host against modifyHost with the injected comparer. When the comparer returns
        /// null, the ChangedProperties entry is left out and only the host name is logged. Changed
        /// properties are stored as a JSON string, and no actor is attached to the event.
        /// </summary>
        private void LogAuditBroadcastingHostChanges(AuditLogEventType auditLogEventType, BroadcastingHostInfo host, BroadcastingHostInfo modifyHost)
        {
            var diff = _objectComparer.Compare(host, modifyHost);
            var changedFields = diff?.GetChangedProperties();

            var mapping = new Dictionary<string, object>
                          {
                                  { "BroadcastingHostName", modifyHost.HostName ?? string.Empty }
                          };
            if (changedFields != null)
                mapping["ChangedProperties"] = System.Text.Json.JsonSerializer.Serialize(changedFields);

            var eventParams = new WriteEventParams(auditLogEventType)
                              {
                                      UserDataEvent = mapping
                              };

            _auditLogWriter.WriteEvent(eventParams, _logger, actorInfo: null);
        }

        private void LogAuditBroadcastingHostChanges(AuditLogEventType auditLogEventType, string broadcastingHostAddress)
        {
            var mapping = new Dictionary<string, object>
                          {
                                  { "BroadcastingHostName", broadcastingHostAddress }
                          };
            var eventParams = new WriteEventParams(auditLogEventType)
                              {
                                      UserDataEvent = mapping
                              };

            _auditLogWriter.WriteEvent(eventParams, _logger, actorInfo: null);
        }

        /// <summary>
        /// The previous state is read before the write so the audit diff shows the old values;
        /// reading after UpdateOne would compare the new record with itself. The update targets
        /// updatedHost.Id and applies only the listed field/value pairs.
        /// </summary>
        private async Task UpdatePropertiesAsync(BroadcastingHostInfo updatedHost, KeyValuePair<System.Linq.Expressions.Expression<Func<BroadcastingHostInfo, object>>, object>[] expressionsDict, bool logAudit = true)
        {
            var prevHost = await GetById(updatedHost.Id);
            await _hosts.UpdateOne<object>(updatedHost.Id, expressionsDict);

            if (logAudit)
            {
                LogAuditBroadcastingHostChanges(AuditLogEventType.ModifyBroadcastingHostAssignment,
                                                host: prevHost,
                                                modifyHost: updatedHost);
            }
        }

        private readonly IAuditLogWriter _auditLogWriter;
        /// <summary>
        /// Versioned repository holding all host records; every read in this class starts from
        /// GetAll and filters inside the query.
        /// </summary>
        private readonly IVersionRepository<BroadcastingHostInfo> _hosts;
        private readonly ILogger<BroadcastingHostPoolService> _logger;
        private readonly IObjectComparer _objectComparer;
    }
}
