/*
 * Pairs a host's current CPU usage with its execution task count.
 */
namespace TelnoVik.Talk.Broadcasting.HostPool.Domain
{
    public record BroadcastingHostStatistics(int CurrentCpuUsage, int ExecutionTasksCount);
}
