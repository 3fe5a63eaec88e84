/*
 * Serves one link of a whiteboard in a domain. It keeps the connected members, reports each join
 * and leave to the connection limiter and broadcasts serialized messages to them. The board's
 * session state is passed in, and the factory passes the same object to every link of one board.
 * Whenever a removal leaves no members, the callback from the creator runs; the factory uses it to
 * drop this server and, with the board's last link, the board's session state.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Server.Activity;
using TelnoVik.Talk.Whiteboards.Server.Limiter;
using TelnoVik.Talk.Whiteboards.Server.Session.State;

namespace TelnoVik.Talk.Whiteboards.Server;

public class WhiteboardServer : IWhiteboardServer
{
    internal WhiteboardServer(
        string domainId,
        string whiteboardKey,
        string whiteboardLinkKey,
        WhiteboardLinkType whiteboardLinkType,
        IMembersService<IWhiteboardMember> membersService,
        WhiteboardSessionState sessionState,
        IWhiteboardConnectionLimiter whiteboardConnectionLimiter,
        IWhiteboardActivityService whiteboardActivityService,
        Action onEmptyMembers,
        ILogger logger)
    {
        DomainId = domainId;
        WhiteboardKey = whiteboardKey;
        WhiteboardLinkKey = whiteboardLinkKey;
        WhiteboardLinkType = whiteboardLinkType;
        SessionState = sessionState;
        _membersService = membersService;
        _whiteboardConnectionLimiter = whiteboardConnectionLimiter;
        _whiteboardActivityService = whiteboardActivityService;
        _onEmptyMembers = onEmptyMembers;
        _logger = logger;
    }

    public string DomainId { get; }
    public string WhiteboardKey { get; }
    public string WhiteboardLinkKey { get; }
    public WhiteboardLinkType WhiteboardLinkType { get; }
    public WhiteboardSessionState SessionState { get; }

    public void Stop()
    {
        // RemoveAll bypasses RemoveMemberInternal, so the limiter release and disconnect logging
        // do not run per member; the empty callback still runs once if nothing is left.
        _membersService.RemoveAll();
        if (!_membersService.HasMembers)
            _onEmptyMembers();
    }

    public async Task RegisterMember(IWhiteboardMember member)
    {
        // The limiter is told first, so if AddMember throws, the member is never registered.
        await _whiteboardConnectionLimiter.AddMember(DomainId, WhiteboardKey, member.SessionId);
        _membersService.Register(member);
        // Anonymous users are counted as members but are not reported to the activity service.
        if (!member.User.IsAnonymous)
            await _whiteboardActivityService.JoinToWhiteboard(DomainId, WhiteboardKey, member.User.UserId);

        // The scope adds domain, board and link keys to the user's log context for this one entry
        // and is disposed at the end of the method.
        using var scope = member.User.CreateLogContextScope();
        scope.Add(
            ("domainId", DomainId),
            ("whiteboardKey", WhiteboardKey),
            ("whiteboardLinkKey", WhiteboardLinkKey));
        _logger.LogInformation("Пользователь подключился к доске");
    }

    public void RemoveMember(string sessionId)
    {
        // Remove returns null for an unknown session, so a second removal of the same session
        // neither releases the limiter again nor fires the empty callback again.
        var member = _membersService.Remove(sessionId);
        if (member is null)
            return;
        RemoveMemberInternal(member);
    }

    public void RemoveMember(IWhiteboardMember member)
    {
        // Same guard as the session-id overload: only a member that was really removed goes on to
        // cleanup.
        if (!_membersService.TryRemove(member))
            return;
        RemoveMemberInternal(member);
    }

    private void RemoveMemberInternal(IWhiteboardMember member)
    {
        _whiteboardConnectionLimiter.RemoveMember(DomainId, WhiteboardKey, member.SessionId);
        using var scope = member.User.CreateLogContextScope();
        scope.Add(
            ("domainId", DomainId),
            ("whiteboardKey", WhiteboardKey),
            ("whiteboardLinkKey", WhiteboardLinkKey));
        _logger.LogInformation("Пользователь отключился от доски");
        // Checked after every removal, so the callback can fire more than once if members join and
        // leave again; the factory's callback ignores a server that is no longer registered or has
        // members.
        if (!_membersService.HasMembers)
            _onEmptyMembers();
    }

    public bool HasMember(string sessionId) => _membersService.Get(sessionId) != null;

    public IWhiteboardMember? GetMember(string sessionId) => _membersService.Get(sessionId);

    public IEnumerable<IWhiteboardMember> GetMembers() => _membersService.GetAll().Values;

    public Task Send<T>(string action, T data) => Send(action, data, null);

    /// <summary>
    /// The sender's own session is skipped so an update is not echoed back. The {type, value}
    /// payload is serialized once, on the first recipient, and the same bytes go to all others. For
    /// example, with three members and one of them sending, it is serialized once and sent twice;
    /// with no other member it is never serialized. The SendRaw tasks are not awaited, so the
    /// returned task is already complete and does not wait for delivery.
    /// </summary>
    public Task Send<T>(string action, T data, string? senderSessionId)
    {
        byte[]? message = null;
        foreach (var pair in _membersService.GetAll())
        {
            var sessionId = pair.Key;
            var member = pair.Value;
            if (sessionId == senderSessionId)
                continue;

            message ??= new
                {
                    type = action,
                    value = data,
                }
                .SerializeToUtf8Bytes();
            member.SendRaw(message);
        }

        return Task.CompletedTask;
    }

    private readonly IMembersService<IWhiteboardMember> _membersService;
    private readonly IWhiteboardConnectionLimiter _whiteboardConnectionLimiter;
    private readonly IWhiteboardActivityService _whiteboardActivityService;
    private readonly Action _onEmptyMembers;
    private readonly ILogger _logger;
}
