/*
 * Declares adding and removing member sessions per board, with asynchronous adding and synchronous
 * removal.
 */
namespace TelnoVik.Talk.Whiteboards.Server.Limiter;

public interface IWhiteboardConnectionLimiter
{
    Task AddMember(string domainId, string whiteboardKey, string sessionId);
    void RemoveMember(string domainId, string whiteboardKey, string sessionId);
}
