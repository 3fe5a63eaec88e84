/*
 * Immutable CPU reading: a percentage relative to request and one relative to limit.
 */
namespace TelnoVik.Talk.Whiteboards.Common.Host.Entities;

public record WhiteboardHostCpuUtilization(double RequestPercentage, double LimitPercentage);
