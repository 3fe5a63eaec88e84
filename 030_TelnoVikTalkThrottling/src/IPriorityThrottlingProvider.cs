/*
 * Throttles a request by enum priority and key under an optional deadline.
 */
using Vostok.Throttling;

namespace TelnoVik.Talk.Throttling;

public interface IPriorityThrottlingProvider<in TPriority>
    where TPriority : struct, Enum
{
    Task<IThrottlingResult> ThrottleAsync(TPriority priority, string key, TimeSpan? deadline);
}
