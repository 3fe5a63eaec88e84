/*
 * Base for per-feature limit services that read and upsert UserFeatureLimit records through a
 * shared repository. Each subclass supplies LimitType, and every query filters on it, so records
 * of several feature types share one collection. Reads cast the stored Limit to the caller's T, so
 * a definition of another class yields null or is skipped.
 */
using Backyard.Data.Extensions;

using MongoDB.Driver;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Users.FeatureLimits.Entities;

namespace TelnoVik.Talk.Users.FeatureLimits.Services;

public abstract class UserFeatureLimitsService : IUserFeatureLimitsService
{
    private readonly IExtendedRepository<UserFeatureLimit> _userFeatureLimitsRepo;

    protected UserFeatureLimitsService(IExtendedRepository<UserFeatureLimit> userFeatureLimitsRepo)
    {
        _userFeatureLimitsRepo = userFeatureLimitsRepo;
    }

    public abstract UserFeatureLimitType LimitType { get; }

    public async Task<T?> GetUserFeatureLimit<T>(string userId)
        where T : UserFeatureLimitDefinition
    {
        // Matches on user and type only, not domain; the first match is used, and a missing record
        // and a Limit that is not a T both give null.
        return (await _userFeatureLimitsRepo.GetAll().FirstOrDefaultAsync(u => u.UserId == userId && u.Limit.Type == LimitType))?.Limit as T;
    }

    public async Task<IReadOnlyDictionary<string, T>> GetDomainUserFeatureLimits<T>(string domainId)
        where T : UserFeatureLimitDefinition
    {
        // The type filter runs in the database and the T check runs in memory after ToListAsync.
        // ToDictionary keys by UserId and throws if two kept records share one.
        return (await _userFeatureLimitsRepo.GetAll().Where(u => u.DomainId == domainId && u.Limit.Type == LimitType).ToListAsync())
               .Where(u => u.Limit is T)
               .ToDictionary(u => u.UserId, u => (u.Limit as T)!);
    }

    public virtual async Task SetUserFeatureLimit<T>(string domainId, string userId, T featureLimitDefinition)
        where T : UserFeatureLimitDefinition
    {
        // Upsert keyed on user and type: an existing record has its Limit replaced but keeps its
        // DomainId, while a new record gets domainId and userId only on insert. For example, a
        // second call for the same user with another domainId leaves the stored DomainId
        // unchanged.
        await _userFeatureLimitsRepo.FindOneAndUpdate(Builders<UserFeatureLimit>.Filter.Where(u => u.UserId == userId && u.Limit.Type == LimitType),
                                                      Builders<UserFeatureLimit>.Update.Set(u => u.Limit, (UserFeatureLimitDefinition)featureLimitDefinition)
                                                                                .SetOnInsert(x => x.DomainId, domainId)
                                                                                .SetOnInsert(x => x.UserId, userId),
                                                      null,
                                                      new FindOneAndUpdateOptions<UserFeatureLimit>
                                                      {
                                                          IsUpsert = true
                                                      });
    }
}
