/*
 * Declares a whiteboard participant with a session hash that receives typed or raw messages.
 */
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Whiteboards.Server;

public interface IWhiteboardMember : IServerMember
{
    string SessionHash { get; }
    Task Send<T>(string action, T data);
    Task SendRaw(byte[] message);
}
