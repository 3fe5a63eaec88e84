/*
 * Immutable memory reading holding only a percentage relative to limit.
 */
namespace TelnoVik.Talk.Whiteboards.Common.Host.Entities;

public record WhiteboardHostMemoryUtilization(double LimitPercentage);
