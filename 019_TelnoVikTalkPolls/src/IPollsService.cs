/*
 * Contract for storing polls and running their lifecycle: creating, updating, publishing,
 * completing and removing them; querying by id, by room filters or by author; and recording or
 * retracting votes. Most operations take a domainId next to the poll id. The filter-based GetPolls
 * reads DomainId from GetPollsParams instead, and its user argument may be omitted.
 */
using System.Threading.Tasks;

using JetBrains.Annotations;

using TelnoVik.Talk.Polls.Models;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Polls;

[PublicAPI]
public interface IPollsService
{
    Task<Poll> GetById(string domainId, string pollId);

    Task CreatePoll(Poll poll, bool showInOverlay);
    Task Update(Poll pollToUpdate);
    Task Remove(string domainId, string pollId, UserInfo removedBy);
    Task RemoveAll(string domainId, string roomName, UserInfo removedBy);
    Task Complete(string domainId, string pollId);
    Task Publish(string domainId, Poll poll);
    Task<Poll[]> GetPolls(GetPollsParams parameters, UserInfo user = null);
    Task<Poll[]> GetPolls(string domainId, string[] pollIds);
    Task<Poll[]> GetUserPolls(string domainId, string userId, string query, string roomName, int? skip, int? take, bool onlyUnpublished);
    Task<Vote[]> GetVotes(string domainId, params string[] pollIds);
    Task AddVote(Vote vote);
    Task RetractVote(string domainId, string pollId, UserInfo user);
}
