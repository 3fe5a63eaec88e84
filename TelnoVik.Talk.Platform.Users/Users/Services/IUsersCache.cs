using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Platform.Users.Services;

/// <summary>
/// Users read through an in-memory cache; every change made through IUsersService drops the entry.
/// </summary>
public interface IUsersCache
{
    Task<User?> Get(string userId);

    Task<User?> GetByKey(string domainId, string userKey);

    Task Invalidate(string userId);
}
