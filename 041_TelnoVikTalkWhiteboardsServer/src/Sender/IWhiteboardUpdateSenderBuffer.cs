/*
 * Declares a buffer that accepts update groups one at a time and hands them out as a batch.
 */
using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Server.Sender;

public interface IWhiteboardUpdateSenderBuffer
{
    bool Send(WhiteboardUpdateGroup updateGroup);
    IReadOnlyCollection<WhiteboardUpdateGroup> Receive();
}
