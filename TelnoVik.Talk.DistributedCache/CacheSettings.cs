namespace TelnoVik.Talk.DistributedCache;

public class CacheSettings
{
    public const string SectionName = "Cache";

    /// <summary>
    /// A StackExchange.Redis configuration string, e.g. "127.0.0.1:6379,password=...".
    /// </summary>
    public string RedisConnectionString { get; set; } = "127.0.0.1:6379";

    /// <summary>
    /// Put before every key, so services sharing one Redis keep apart.
    /// </summary>
    public string KeyPrefix { get; set; } = "talk:";

    /// <summary>
    /// The name this process shows in Redis's CLIENT LIST.
    /// </summary>
    public string? ClientName { get; set; }
}
