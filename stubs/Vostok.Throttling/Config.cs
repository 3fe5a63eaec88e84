// Stand-in for Vostok.Throttling.Config: the throttler's limits and quota lists.
using Vostok.Throttling.Quotas;

namespace Vostok.Throttling.Config;

public class ThrottlingEssentials
{
    /// <summary>When false, capacity and queue limits are not applied; quotas still are.</summary>
    public bool Enabled { get; set; } = true;

    public int CapacityLimitPerCore { get; set; } = 8;

    public int CapacityLimit => CapacityLimitPerCore * Environment.ProcessorCount;

    public int QueueLimit { get; set; } = 1000;
}

/// <summary>
/// Options of a quota on one request property. The parts configure none, so it carries no settings.
/// </summary>
public class PropertyQuotaOptions
{
}

public class ThrottlingConfiguration
{
    public ThrottlingConfiguration(
        Func<ThrottlingEssentials> essentials,
        IReadOnlyDictionary<string, Func<PropertyQuotaOptions>> propertyQuotas,
        IReadOnlyList<IThrottlingQuota> customQuotas)
    {
        Essentials = essentials;
        PropertyQuotas = propertyQuotas;
        CustomQuotas = customQuotas;
    }

    public Func<ThrottlingEssentials> Essentials { get; }
    public IReadOnlyDictionary<string, Func<PropertyQuotaOptions>> PropertyQuotas { get; }
    public IReadOnlyList<IThrottlingQuota> CustomQuotas { get; }
}
