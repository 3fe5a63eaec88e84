/*
 * Declares the call that records a user joining a whiteboard.
 */
namespace TelnoVik.Talk.Whiteboards.Server.Activity;

public interface IWhiteboardActivityService
{
    Task JoinToWhiteboard(string domainId, string whiteboardKey, string userId);
}
