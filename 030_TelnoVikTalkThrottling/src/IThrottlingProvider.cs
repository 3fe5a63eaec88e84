/*
 * Throttles a request described by a ThrottlingDefinition's string properties.
 */
namespace TelnoVik.Talk.Throttling;

public interface IThrottlingProvider
{
    Task<ThrottlingResult> ThrottleAsync(ThrottlingDefinition throttlingDefinition);
}
