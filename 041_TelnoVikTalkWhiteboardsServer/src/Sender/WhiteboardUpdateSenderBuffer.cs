/*
 * Unbounded concurrent queue between producers that call Send, which always reports success, and a
 * consumer that calls Receive.
 */
using System.Collections.Concurrent;

using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Server.Sender;

public class WhiteboardUpdateSenderBuffer : IWhiteboardUpdateSenderBuffer
{
    public bool Send(WhiteboardUpdateGroup updateGroup)
    {
        _updateGroups.Enqueue(updateGroup);
        return true;
    }

    public IReadOnlyCollection<WhiteboardUpdateGroup> Receive()
    {
        // ToList drains the queue at once into a snapshot and leaves it empty. Groups enqueued
        // while the drain runs may also be included.
        return ReceiveInternal().ToList();
    }

    private IEnumerable<WhiteboardUpdateGroup> ReceiveInternal()
    {
        while (_updateGroups.TryDequeue(out var message))
        {
            yield return message;
        }
    }

    private readonly ConcurrentQueue<WhiteboardUpdateGroup> _updateGroups = new();
}
