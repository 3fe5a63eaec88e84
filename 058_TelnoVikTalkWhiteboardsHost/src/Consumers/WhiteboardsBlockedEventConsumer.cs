/*
 * When a set of whiteboards is blocked, tells every member connected to those boards on this host
 * that each board is now view-only. For each key in the event, it gets the board's servers for the
 * event's domain and sends each member a board_info message. The message is a WhiteboardBaseInfo
 * with view mode, no permissions and null title and room id. Sends run one at a time, so a failing
 * send stops the rest.
 */
using TelnoVik.Talk.Messaging.Extensions.Services;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Host.Entities;
using TelnoVik.Talk.Whiteboards.Host.Extensions;
using TelnoVik.Talk.Whiteboards.Server;
using TelnoVik.Talk.Whiteboards.Services.Limiting.Events;

namespace TelnoVik.Talk.Whiteboards.Host.Consumers;

public class WhiteboardsBlockedEventConsumer(
    IWhiteboardsServerFactory whiteboardsServerFactory,
    ILogger<WhiteboardsBlockedEventConsumer> logger)
    : TalkConsumer<WhiteboardsBlockedEvent>(logger)
{
    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory = whiteboardsServerFactory;

    protected override (string, object)[] GetLogProperties(WhiteboardsBlockedEvent message)
    {
        return [];
    }

    public override async Task ConsumeAsync(WhiteboardsBlockedEvent message, CancellationToken cancellationToken)
    {
        foreach (var whiteboardKey in message.WhiteboardKeys)
        {
            var whiteboardServers = _whiteboardsServerFactory.GetServers(message.DomainId, whiteboardKey);
            foreach (var whiteboardServer in whiteboardServers)
            {
                var members = whiteboardServer.GetMembers();
                foreach (var member in members)
                {
                    // WhiteboardLinkType.View maps to WhiteboardOpenMode.View through ToOpenMode,
                    // and the empty Permissions array lists no rights for the member.
                    await member.Send("board_info", new WhiteboardBaseInfo(
                                          BoardId: whiteboardKey,
                                          Title: null,
                                          Mode: WhiteboardLinkType.View.ToOpenMode(),
                                          Permissions: [],
                                          MessengerRoomId: null));
                }
            }
        }
    }

    protected override (string, object[]) GetErrorLogInfo(WhiteboardsBlockedEvent message, Exception exception) =>
        ("Ошибка при обработке сообщения о блокировке досок", []);
}
