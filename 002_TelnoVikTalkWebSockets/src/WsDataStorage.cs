/*
 * Holds every WebSocket user session by id, plus a second index from a registered user's id to
 * that user's session ids. Both dictionaries change together under one lock, so the index never
 * names a session id that was removed through these methods. Anonymous and other unregistered
 * users appear only in the first dictionary. Lookups return new collections, so callers can
 * iterate without holding the lock.
 */
using System.Diagnostics.CodeAnalysis;

namespace TelnoVik.Talk.WebSockets;

public class WsDataStorage
{
    public IReadOnlyCollection<WsUserSession> GetSessions()
    {
        using (_syncRoot.EnterScope())
            return _sessionsById.Values.ToArray();
    }

    public bool TryGetSession(string sessionId, [NotNullWhen(true)] out WsUserSession? session)
    {
        using (_syncRoot.EnterScope())
            return _sessionsById.TryGetValue(sessionId, out session);
    }

    public IReadOnlyCollection<WsUserSession> GetRegisteredUserSessions(string userId)
    {
        using var _ = _syncRoot.EnterScope();
        if (!_sessionIdsByUserId.TryGetValue(userId, out var sessionIds))
            return Array.Empty<WsUserSession>();

        var sessions = new List<WsUserSession>(sessionIds.Count);
        foreach (var sessionId in sessionIds)
        {
            // Sessions whose back channel is no longer alive are left out, so a user with two
            // sessions, one of them dead, gets a list of one.
            if (_sessionsById.TryGetValue(sessionId, out var session) && session.BackChannel.IsAlive)
                sessions.Add(session);
        }
        return sessions;
    }

    public bool TryAddSession(WsUserSession session)
    {
        using (_syncRoot.EnterScope())
        {
            if (!_sessionsById.TryAdd(session.UniqueId, session))
                return false;
            AddRegisteredUserSession(session);
            return true;
        }
    }

    public bool TryRemoveSession(string sessionId, out WsUserSession session)
    {
        using (_syncRoot.EnterScope())
        {
            if (!_sessionsById.Remove(sessionId, out session!))
                return false;
            RemoveRegisteredUserSession(session.User, session.UniqueId);
            return true;
        }
    }

    /// <summary>
    /// Removes only if the stored session is the given instance, so a session that has been
    /// replaced under the same id survives a stale caller.
    /// </summary>
    public bool TryRemoveSession(string sessionId, WsUserSession expectedSession)
    {
        using (_syncRoot.EnterScope())
        {
            if (!_sessionsById.TryGetValue(sessionId, out var currentSession))
                return false;
            if (!ReferenceEquals(currentSession, expectedSession))
                return false;

            _sessionsById.Remove(sessionId);
            RemoveRegisteredUserSession(currentSession.User, currentSession.UniqueId);
            return true;
        }
    }

    /// <summary>
    /// Updates the session object in place and moves its id from the old user's set to the new
    /// user's set. For example, when an anonymous session signs in as a registered user, the
    /// removal is skipped because the old info is not registered, and the id is added to that
    /// user's set.
    /// </summary>
    public bool TryUpdateSessionUserInfo(string sessionId, WsUserInfo userInfo, [NotNullWhen(true)] out WsUserSession? session)
    {
        using (_syncRoot.EnterScope())
        {
            if (!_sessionsById.TryGetValue(sessionId, out session))
                return false;
            var oldUserInfo = session.User;
            session.UpdateUserInfo(userInfo);
            RemoveRegisteredUserSession(oldUserInfo, session.UniqueId);
            AddRegisteredUserSession(session);
            return true;
        }
    }

    private void AddRegisteredUserSession(WsUserSession session)
    {
        if (!TryGetRegisteredUserSessionIds(session.User, true, out var sessionIds))
            return;
        sessionIds.Add(session.UniqueId);
    }

    private void RemoveRegisteredUserSession(WsUserInfo userInfo, string sessionId)
    {
        if (!TryGetRegisteredUserSessionIds(userInfo, false, out var sessionIds))
            return;
        sessionIds.Remove(sessionId);
        // Empty sets are dropped, so the index holds no users without sessions.
        if (sessionIds.Count == 0)
            _sessionIdsByUserId.Remove(userInfo.UserId);
    }

    /// <summary>
    /// Returns false for users who are not registered, so their sessions are never indexed.
    /// createIfMissing decides whether an empty set is created and stored for a registered user who
    /// has none yet.
    /// </summary>
    private bool TryGetRegisteredUserSessionIds(WsUserInfo userInfo, bool createIfMissing, [NotNullWhen(true)] out HashSet<string>? sessionIds)
    {
        sessionIds = null;
        if (!userInfo.IsRegisteredUser)
            return false;
        if (_sessionIdsByUserId.TryGetValue(userInfo.UserId, out sessionIds))
            return true;
        if (!createIfMissing)
            return false;
        sessionIds = new HashSet<string>();
        _sessionIdsByUserId[userInfo.UserId] = sessionIds;
        return true;
    }

    private readonly Lock _syncRoot = new Lock();
    private readonly Dictionary<string, HashSet<string>> _sessionIdsByUserId = new Dictionary<string, HashSet<string>>();
    private readonly Dictionary<string, WsUserSession> _sessionsById = new Dictionary<string, WsUserSession>();
}
