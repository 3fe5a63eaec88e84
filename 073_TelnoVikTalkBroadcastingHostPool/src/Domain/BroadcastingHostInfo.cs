/*
 * Holds one broadcasting host's stored record: its configured CPU limit, its approximate per-video
 * and per-audio CPU shares, its tags and its host name, plus runtime state such as the active
 * flag, current CPU usage and connected-client flag. The public constructor and Update write the
 * same seven configuration fields and leave Id, Version and the runtime state to other code.
 * UpdateStress is the only shown path that changes CurrentCpuUsage.
 */
using System;
using System.Collections.Generic;

using Backyard.Data;

using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Broadcasting.HostPool.Domain
{
    public class BroadcastingHostInfo : IHasVersion<string>, IHasPrimaryKey<string>
    {
        public BroadcastingHostInfo(bool active, int maxCpuToUse, int totalCpuPercent, int approximateVideoCpuPercent, int approximateAudioCpuPercent, List<string> tags, string hostName)
        {
            Active = active;
            MaxCpuToUse = maxCpuToUse;
            TotalCpuPercent = totalCpuPercent;
            ApproximateVideoCpuPercent = approximateVideoCpuPercent;
            ApproximateAudioCpuPercent = approximateAudioCpuPercent;
            Tags = tags;
            HostName = hostName;
        }

        internal BroadcastingHostInfo()
        {
        }

        public bool Active { get; private set; }
        public int ApproximateAudioCpuPercent { get; internal set; }
        public int ApproximateVideoCpuPercent { get; internal set; }
        public int CurrentCpuUsage { get; private set; }
        public string Id { get; private set; }
        public int MaxCpuToUse { get; private set; }
        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so later changes to that list show
        /// through here.
        /// </summary>
        public IReadOnlyCollection<string> Tags { get; internal set; }
        public int TotalCpuPercent { get; internal set; }
        public long Version { get; set; }
        public string HostName { get; set; }
        public bool IsConnectedClient { get; set; }
        public DateTime? StatisticsUpdateTime { get; set; }
        public int ExecutionTasksCount { get; private set; }

        public void Update(int totalCpu, int maxCpuToUse, bool active, int approximateVideoCpuPercent, int approximateAudioCpuPercent, List<string> tags, string hostName)
        {
            TotalCpuPercent = totalCpu;
            Active = active;
            MaxCpuToUse = maxCpuToUse;
            ApproximateVideoCpuPercent = approximateVideoCpuPercent;
            ApproximateAudioCpuPercent = approximateAudioCpuPercent;
            Tags = tags;
            HostName = hostName;
        }

        /// <summary>
        /// Accepts 0 through 100 inclusive: 100 is stored, while 101 or -1 throws and leaves the
        /// previous usage unchanged.
        /// </summary>
        public void UpdateStress(int stress)
        {
            if (stress < 0 || stress > 100)
                throw new ArgumentOutOfRangeException(nameof(stress));
            CurrentCpuUsage = stress;
        }
    }
}
