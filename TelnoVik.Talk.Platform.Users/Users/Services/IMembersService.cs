using System.Collections.Concurrent;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Platform.Users.Services;

/// <summary>
/// The sessions connected to one server, by session id.
/// </summary>
public interface IMembersService<TMember> where TMember : class, IServerMember
{
    bool HasMembers { get; }
    void Register(TMember member);
    TMember? Get(string sessionId);
    IReadOnlyDictionary<string, TMember> GetAll();
    TMember? Remove(string sessionId);
    bool TryRemove(TMember member);
    void RemoveAll();
}

public class MembersService<TMember> : IMembersService<TMember> where TMember : class, IServerMember
{
    private readonly ConcurrentDictionary<string, TMember> _members = new();

    public bool HasMembers => !_members.IsEmpty;

    /// <summary>
    /// A second registration of a session replaces the first.
    /// </summary>
    public void Register(TMember member) => _members[member.SessionId] = member;

    public TMember? Get(string sessionId) => _members.GetValueOrDefault(sessionId);

    public IReadOnlyDictionary<string, TMember> GetAll() => new Dictionary<string, TMember>(_members);

    public TMember? Remove(string sessionId) => _members.TryRemove(sessionId, out var member) ? member : null;

    /// <summary>
    /// Removes the session only while it still belongs to this member.
    /// </summary>
    public bool TryRemove(TMember member) => _members.TryRemove(new KeyValuePair<string, TMember>(member.SessionId, member));

    public void RemoveAll() => _members.Clear();
}
