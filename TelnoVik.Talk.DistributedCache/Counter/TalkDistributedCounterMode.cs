namespace TelnoVik.Talk.DistributedCache.Counter;

public enum TalkDistributedCounterMode
{
    /// <summary>
    /// Every change goes to Redis at once and is counted exactly; the window starts with the
    /// change that creates the key and is not moved by later changes.
    /// </summary>
    Strict,
}
