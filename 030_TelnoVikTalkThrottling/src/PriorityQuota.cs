/*
 * Per-priority limits: in-flight slots and waiting requests per key.
 */
namespace TelnoVik.Talk.Throttling;

public class PriorityQuota
{
    public int InFlightLimit { get; init; }
    public int QueueLimit { get; init; }
}
