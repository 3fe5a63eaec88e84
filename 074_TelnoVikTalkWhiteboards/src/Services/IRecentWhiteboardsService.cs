/*
 * Tracks recently used boards per user within a domain. Callers can read a user's board keys, add
 * or update a batch of entries, or remove one board key for a user.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Services;

public interface IRecentWhiteboardsService
{
    Task<IReadOnlyCollection<string>> GetUserRecentWhiteboardKeys(string domainId, string userId);
    Task                              AddOrUpdateRecentWhiteboards(IEnumerable<RecentWhiteboard> recentWhiteboards);
    Task                              DeleteRecentWhiteboard(string domainId, string userId, string whiteboardKey);
}
