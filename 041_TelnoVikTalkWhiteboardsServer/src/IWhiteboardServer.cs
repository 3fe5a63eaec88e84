/*
 * Declares one running whiteboard session, identified by domain, board key, link key and link
 * type, with its session state. It registers, looks up and removes members by session id or
 * instance, and sends actions to them, optionally with a sender session id.
 */
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Server.Session.State;

namespace TelnoVik.Talk.Whiteboards.Server;

public interface IWhiteboardServer
{
    string DomainId { get; }
    string WhiteboardKey { get; }
    string WhiteboardLinkKey { get; }
    WhiteboardLinkType WhiteboardLinkType { get; }
    WhiteboardSessionState SessionState { get; }
    Task RegisterMember(IWhiteboardMember member);
    void RemoveMember(string sessionId);
    void RemoveMember(IWhiteboardMember member);
    bool HasMember(string sessionId);
    IWhiteboardMember GetMember(string sessionId);
    IEnumerable<IWhiteboardMember> GetMembers();
    Task Send<T>(string action, T data);
    Task Send<T>(string action, T data, string senderSessionId);
}
