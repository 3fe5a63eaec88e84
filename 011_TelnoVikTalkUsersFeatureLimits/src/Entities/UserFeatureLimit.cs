/*
 * Stored record tying one feature-limit definition to a user within a domain. The private
 * constructor serves deserialization. The public one leaves Id null, so the map's id generator
 * assigns it on insert.
 */
using Backyard.Data;

using TelnoVik.Talk.Common.Attributes;

namespace TelnoVik.Talk.Users.FeatureLimits.Entities;

public class UserFeatureLimit : IHasPrimaryKey<string>
{
    [UsedAsBsonConstructor]
    private UserFeatureLimit()
    {
    }

    public UserFeatureLimit(string domainId, string userId, UserFeatureLimitDefinition limit)
    {
        Limit = limit;
        UserId = userId;
        DomainId = domainId;
    }

    public string Id { get; private set; } = null!;

    public string DomainId { get; private set; } = null!;

    public string UserId { get; private set; } = null!;

    public UserFeatureLimitDefinition Limit { get; private set; } = null!;
}
