/*
 * Passes an incoming group of whiteboard updates to the send buffer, but only when the group has a
 * domain id and this host has at least one server for that domain and board. Every path returns an
 * already completed task, and delivery to clients is left to the buffer.
 */
using TelnoVik.Talk.Messaging.Extensions.Services;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server;
using TelnoVik.Talk.Whiteboards.Server.Sender;

namespace TelnoVik.Talk.Whiteboards.Host.Consumers;

public class WhiteboardUpdateGroupConsumer(
    IWhiteboardsServerFactory whiteboardsServerFactory,
    IWhiteboardUpdateSenderBuffer whiteboardUpdateSenderBuffer,
    ILogger<WhiteboardUpdateGroupConsumer> logger)
    : TalkConsumer<WhiteboardUpdateGroup>(logger)
{
    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory = whiteboardsServerFactory;
    private readonly IWhiteboardUpdateSenderBuffer _whiteboardUpdateSenderBuffer = whiteboardUpdateSenderBuffer;

    public override Task ConsumeAsync(WhiteboardUpdateGroup updateGroup, CancellationToken token)
    {
        // A group with no DomainId is dropped without logging, because servers are looked up by
        // domain and board.
        if (updateGroup.DomainId is null)
            return Task.CompletedTask;

        // ToList enumerates the server lookup once, so the count check below doesn't query it
        // again.
        var boardServers = _whiteboardsServerFactory
                           .GetServers(updateGroup.DomainId, updateGroup.BoardId)
                           .ToList();

        // No server for the board here means it has no local members, so the group is skipped.
        if (boardServers.Count == 0)
            return Task.CompletedTask;

        _whiteboardUpdateSenderBuffer.Send(updateGroup);
        return Task.CompletedTask;
    }

    protected override (string, object)[] GetLogProperties(WhiteboardUpdateGroup message)
    {
        return [("DomainId", message.DomainId), ("BoardId", message.BoardId)];
    }

    protected override (string, object[]) GetErrorLogInfo(WhiteboardUpdateGroup message, Exception exception) =>
        ("Ошибка обработки группы изменений", []);
}
