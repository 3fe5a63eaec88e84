using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Platform.Users.Services;

public interface IUsersService
{
    Task<User?> GetById(string userId);

    /// <summary>
    /// Unknown ids are left out; noCache reads every user from the database.
    /// </summary>
    Task<User[]> GetByIds(string[] userIds, bool noCache = false);

    Task<User[]> GetByIds(IEnumerable<string> userIds, bool bypassFlushCache);

    Task<User[]> GetByEmails(UserDomain domain, IEnumerable<string> emails);

    Task CreateUser(User user);

    Task UpdateUser(User user);

    Task UpdateLastActivityDate(string userId);
}
