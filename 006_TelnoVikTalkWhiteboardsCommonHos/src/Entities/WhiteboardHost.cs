/*
 * Persisted whiteboard host record: its address, CPU and memory utilization snapshots, and when it
 * was last active.
 */
using System;
using Backyard.Data;

namespace TelnoVik.Talk.Whiteboards.Common.Host.Entities;

public record WhiteboardHost : IHasPrimaryKey<string>
{
    public string? Id { get; set; }
    public string? HostAddress { get; init; }
    public WhiteboardHostCpuInfo Cpu { get; init; } = new();
    public WhiteboardHostMemoryInfo Memory { get; init; } = new();
    /// <summary>
    /// Defaults to the UTC time at which the object is created.
    /// </summary>
    public DateTime LastActivityTime { get; set; } = DateTime.UtcNow;
}
