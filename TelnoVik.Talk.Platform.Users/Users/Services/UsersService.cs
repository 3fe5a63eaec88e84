/*
 * Reads and writes users through the repository and IUsersCache. Single and batched reads go
 * through the cache unless noCache is set. Every write is followed by Invalidate for the user's
 * id, so later cache reads reload from the database.
 */
using MongoDB.Driver;
using MongoDB.Driver.Linq;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Exception;

namespace TelnoVik.Talk.Platform.Users.Services;

internal class UsersService(IExtendedRepository<User> users, IUsersCache cache) : IUsersService
{
    public Task<User?> GetById(string userId) => cache.Get(userId);

    public async Task<User[]> GetByIds(string[] userIds, bool noCache = false)
    {
        if (noCache)
            return (await users.GetAll().Where(u => userIds.Contains(u.Id)).ToListAsync()).ToArray();
        // Duplicate ids are fetched once and the lookups run together. For example, ["a","b","a"]
        // with "b" unknown returns only user "a".
        var found = await Task.WhenAll(userIds.Distinct().Select(cache.Get));
        return found.Where(u => u != null).ToArray()!;
    }

    /// <summary>
    /// bypassFlushCache is passed on as noCache.
    /// </summary>
    public Task<User[]> GetByIds(IEnumerable<string> userIds, bool bypassFlushCache) => GetByIds(userIds.ToArray(), bypassFlushCache);

    public async Task<User[]> GetByEmails(UserDomain domain, IEnumerable<string> emails)
    {
        var lowered = emails.Where(e => !string.IsNullOrWhiteSpace(e)).Select(e => e.ToLowerInvariant()).ToArray();
        // Removed users are excluded, and blank emails are dropped before the query.
        return (await users.GetAll().Where(u => u.DomainId == domain.Id && !u.Removed && lowered.Contains(u.Email!)).ToListAsync()).ToArray();
    }

    public async Task CreateUser(User user)
    {
        await users.AddAsync(user);
        await cache.Invalidate(user.Id);
    }

    public async Task UpdateUser(User user)
    {
        // The existence check runs first, so an unknown id raises UserNotFoundException before any
        // write.
        if (!await users.GetAll().AnyAsync(u => u.Id == user.Id))
            throw new UserNotFoundException(user.Id);
        await users.UpdateAsync(user);
        await cache.Invalidate(user.Id);
    }

    /// <summary>
    /// Only the date is written, so a concurrent profile change is not overwritten.
    /// </summary>
    public async Task UpdateLastActivityDate(string userId)
    {
        await users.TryUpdateMany(Builders<User>.Filter.Where(u => u.Id == userId), Builders<User>.Update.Set(u => u.LastActivityDate, DateTime.UtcNow));
        // Invalidated afterwards, so cached copies do not keep the old date.
        await cache.Invalidate(userId);
    }
}
