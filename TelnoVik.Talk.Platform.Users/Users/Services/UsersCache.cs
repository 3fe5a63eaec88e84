/*
 * Read-through cache of users over the users repository, keyed either by id or by domain plus user
 * key. Both lookups tag what they store with the loaded user's id. Because of that, Invalidate
 * drops every entry for that user, whichever lookup created it. Entries live for
 * UsersSettings.CacheExpiration.
 */
using Microsoft.Extensions.Options;
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Platform.Users.Services;

internal class UsersCache(IExtendedRepository<User> users, ITalkInMemoryCache cache, IOptions<UsersSettings> settings) : IUsersCache
{
    public async Task<User?> Get(string userId)
    {
        var cached = await cache.TryGet<User>(IdKey(userId));
        // Any present entry is returned as is, and a miss falls through to one repository query.
        if (cached.HasValue)
            return cached.Value;
        var user = await users.GetAll().FirstOrDefaultAsync(u => u.Id == userId);
        await Put(IdKey(userId), user);
        return user;
    }

    public async Task<User?> GetByKey(string domainId, string userKey)
    {
        var cached = await cache.TryGet<User>(KeyKey(domainId, userKey));
        if (cached.HasValue)
            return cached.Value;
        var user = await users.GetAll().FirstOrDefaultAsync(u => u.DomainId == domainId && u.Key == userKey);
        await Put(KeyKey(domainId, userKey), user);
        return user;
    }

    public async Task Invalidate(string userId) => await cache.RemoveByTag(Tag(userId));

    /// <summary>
    /// A missing user is not cached, so one created later is found at once.
    /// </summary>
    private async Task Put(string key, User? user)
    {
        if (user != null)
            await cache.Set(key, user, settings.Value.CacheExpiration, [Tag(user.Id)]);
    }

    private static string IdKey(string userId) => $"users:id:{userId}";
    /// <summary>
    /// For example, domain "d1" and key "k1" give "users:key:d1:k1".
    /// </summary>
    private static string KeyKey(string domainId, string userKey) => $"users:key:{domainId}:{userKey}";
    private static string Tag(string userId) => $"users:{userId}";
}
