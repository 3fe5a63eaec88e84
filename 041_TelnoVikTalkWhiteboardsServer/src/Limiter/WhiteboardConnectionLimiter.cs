/*
 * Tracks which session ids are connected to each board, keyed by domain and board. It rejects a
 * new member once the count exceeds the domain's conference user limit. Domain data is kept in the
 * in-memory cache for one minute before the user-domains service is asked again. AddMember adds
 * the session first and rolls it back on overflow. RemoveMember drops a board's entry under the
 * write lock once its set is empty, and checks again for emptiness inside the lock.
 */
using System.Collections.Concurrent;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Data.Collections;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server.Exceptions;

namespace TelnoVik.Talk.Whiteboards.Server.Limiter;

public class WhiteboardConnectionLimiter : IWhiteboardConnectionLimiter
{
    public WhiteboardConnectionLimiter(IUserDomainsService domainsService, ITalkInMemoryCache cache)
    {
        _domainsService = domainsService;
        _cache = cache;
    }

    public async Task AddMember(string domainId, string whiteboardKey, string sessionId)
    {
        var key = CreateKey(domainId, whiteboardKey);

        // The domain is fetched before any lock is taken, so an unknown domain throws
        // NotFoundException before the session is recorded.
        var domain = await GetDomain(domainId);

        _lock.EnterReadLock();
        try
        {
            // The session is added before the check, so the limit is compared with a count that
            // includes it. With a limit of 5, the sixth session makes the count 6; it is then
            // removed and gets WhiteboardMemberLimitReachedException.
            var members = _currentMembersPerBoards.GetOrAdd(key, _ => []);
            members.Add(sessionId);

            if (IsMemberLimitReached(domain, members.Count))
            {
                members.Remove(sessionId);
                throw new WhiteboardMemberLimitReachedException();
            }
        }
        finally
        {
            _lock.ExitReadLock();
        }
    }

    public void RemoveMember(string domainId, string whiteboardKey, string sessionId)
    {
        var key = CreateKey(domainId, whiteboardKey);
        var members = _currentMembersPerBoards.GetOrAdd(key, _ => []);
        members.Remove(sessionId);

        if (members.Count != 0)
            return;

        _lock.EnterWriteLock();
        if (members.Count == 0)
            _currentMembersPerBoards.TryRemove(key, out _);
        _lock.ExitWriteLock();
    }

    private static WhiteboardKey CreateKey(string domainId, string whiteboardKey)
    {
        return new WhiteboardKey(domainId, whiteboardKey);
    }

    private async Task<UserDomain> GetDomain(string domainId)
    {
        var cacheKey = "domain_" + domainId;
        return await _cache.GetOrCreate(
            cacheKey,
            async _ =>
            {
                var domain = await _domainsService.GetDomainById(domainId);
                if (domain is null)
                    throw new NotFoundException($"Домен {domainId} не найден", LogLevel.Warning, "Домен {domainId} не найден", domainId);

                return domain;
            },
            _domainExpirationTime);
    }

    private static bool IsMemberLimitReached(UserDomain domain, int currentMemberCount)
    {
        // If Conferencing or its count is null, the lifted comparison below yields false, so no
        // limit applies.
        var maxMembers = domain.Features.Conferencing?.MaxConferenceUsersCount;
        return currentMemberCount > maxMembers;
    }

    private readonly ConcurrentDictionary<WhiteboardKey, ConcurrentSet<string>> _currentMembersPerBoards = new();
    private readonly TimeSpan _domainExpirationTime = TimeSpan.FromMinutes(1);
    private readonly ReaderWriterLockSlim _lock = new();
    private readonly IUserDomainsService _domainsService;
    private readonly ITalkInMemoryCache _cache;
}
