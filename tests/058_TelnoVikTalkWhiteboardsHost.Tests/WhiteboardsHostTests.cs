/*
 * End-to-end tests against the whiteboards host shared through HostFixture. Clients connect by
 * WebSocket with a user's token, send requests such as board_open, board_update and board_close,
 * and read the replies and pushed events. Some tests also call host services directly: they change
 * link access, block a domain's boards, or publish a user-disabled event, then check what the
 * socket receives. The helpers build a one-sticker update, test whether an update group holds a
 * given object, and read a reply's error code.
 */
using System.Net;
using System.Net.WebSockets;
using System.Text.Json;
using Backyard.Messaging;
using TelnoVik.Talk.Platform.Users.Events;
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.WebSockets;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server.Configuration;
using TelnoVik.Talk.Whiteboards.Services;
using TelnoVik.Talk.Whiteboards.Services.Limiting;

namespace TelnoVik.Talk.Whiteboards.Host.Tests;

[Collection(nameof(HostCollection))]
public class WhiteboardsHostTests(HostFixture host)
{
    /// <summary>
    /// Builds an update request holding one sticker text property for the given object.
    /// </summary>
    private static object Sticker(string boardId, string objId, string text) =>
        new { boardId, update = new[] { new { objId, prop = "text", type = "sticker", v = text } } };

    private static bool HasElement(JsonElement group, string objId) =>
        group.GetProperty("update").EnumerateArray().Any(p => p.GetProperty("objId").GetString() == objId);

    /// <summary>
    /// The reply must have an errorCode property. A non-number value, such as JSON null, means the
    /// request succeeded and gives null here.
    /// </summary>
    private static int? ErrorCode(JsonElement reply) =>
        reply.GetProperty("errorCode").ValueKind == JsonValueKind.Number ? reply.GetProperty("errorCode").GetInt32() : null;

    [Fact]
    public async Task Board_Opened_Updated_AndClosed_ByTwoMembers()
    {
        var domain = await host.AddDomain();
        var (owner, ownerToken) = await host.AddUser(domain);
        var (member, memberToken) = await host.AddUser(domain);
        // Both users are given to AddBoard, so each of them can open the board.
        var boardId = await host.AddBoard(domain, owner, member);
        await using var first = await WsClient.Connect(host.Server, domain.Addresses[0], ownerToken);
        await using var second = await WsClient.Connect(host.Server, domain.Addresses[0], memberToken);

        Assert.Null(ErrorCode(await first.Request("board_open", new { boardId })));
        var info = (await first.Next("board_info")).GetProperty("d");
        Assert.Equal("Доска", info.GetProperty("title").GetString());
        Assert.NotEmpty(info.GetProperty("permissions").EnumerateArray());
        // Opening also pushes a board_update, which is read here before the second member joins.
        await first.Next("board_update");
        Assert.Null(ErrorCode(await second.Request("board_open", new { boardId })));

        Assert.Null(ErrorCode(await first.Request("board_update", Sticker(boardId, "obj1", "hello"))));
        // The server relays a member's update to the others as {"type", "value"} (041 WhiteboardServer.Send).
        await second.Next(m => m.TryGetProperty("type", out var t) && t.GetString() == "board_update" && HasElement(m.GetProperty("value"), "obj1"));
        var boardKey = new WhiteboardKey(domain.Id, info.GetProperty("boardId").GetString()!);
        // Storage happens in the background, so the test polls up to 100 times, 100 ms apart.
        for (var attempt = 0; !(await host.Get<IWhiteboardElementService>().GetElements(boardKey)).Any(); attempt++)
        {
            Assert.True(attempt < 100, "the update was not stored");
            await Task.Delay(100);
        }

        // A new connection opening the board must get obj1 in its board_update, which shows the
        // update was kept beyond the live relay.
        await using (var third = await WsClient.Connect(host.Server, domain.Addresses[0], memberToken))
        {
            await third.Request("board_open", new { boardId });
            await third.Next("board_update", d => HasElement(d, "obj1"));
        }

        Assert.Null(ErrorCode(await first.Request("board_close", new { boardId })));
        // After this connection closes the board, its further updates to that board are forbidden.
        Assert.Equal(WsRequestErrorCodes.AccessForbidden, ErrorCode(await first.Request("board_update", Sticker(boardId, "obj2", "late"))));
    }

    [Fact]
    public async Task BoardOpen_WithoutSignInToken_IsForbidden()
    {
        var domain = await host.AddDomain();
        var (owner, _) = await host.AddUser(domain);
        var boardId = await host.AddBoard(domain, owner);
        // A null token connects without signing in.
        await using var anonymous = await WsClient.Connect(host.Server, domain.Addresses[0], null);

        Assert.Equal(WsRequestErrorCodes.AccessForbidden, ErrorCode(await anonymous.Request("board_open", new { boardId })));
    }

    [Fact]
    public async Task BoardOpen_ByGuest_WithUnauthorizedAccessAllowed_FollowsBoardLinkAccess()
    {
        var domain = await host.AddDomain();
        var (owner, _) = await host.AddUser(domain);
        var boardId = await host.AddBoard(domain, owner);
        var configuration = host.Get<WhiteboardHostConfiguration>();
        // The setting is changed on the fixture's shared configuration object, so the finally
        // block restores it for the other tests.
        configuration.AllowUnauthorizedAccess = true;
        try
        {
            await using var guest = await WsClient.Connect(host.Server, domain.Addresses[0], null);
            // Even with unauthorized access allowed, a guest is refused until the board's link
            // access is made global.
            Assert.Equal(WsRequestErrorCodes.AccessForbidden, ErrorCode(await guest.Request("board_open", new { boardId })));

            var boardKey = (await host.Get<IWhiteboardLinksService>().Get(domain.Id, boardId))!.WhiteboardKey;
            await host.Get<IWhiteboardsService>().UpdateUserRights(domain.Id, boardKey, null!, new(ResourceLinkAccessScope.Global));
            Assert.Null(ErrorCode(await guest.Request("board_open", new { boardId })));
        }
        finally
        {
            configuration.AllowUnauthorizedAccess = false;
        }
    }

    [Fact]
    public async Task BoardUpdate_OverElementsLimit_IsRefused()
    {
        var domain = await host.AddDomain();
        var (owner, token) = await host.AddUser(domain);
        var boardId = await host.AddBoard(domain, owner);
        await using var client = await WsClient.Connect(host.Server, domain.Addresses[0], token);
        await client.Request("board_open", new { boardId });

        var update = new
        {
            boardId,
            update = Enumerable.Range(0, HostFixture.ElementsLimit + 1).Select(i => new { objId = $"obj{i}", prop = "text", type = "sticker", v = "x" }),
        };

        Assert.Equal(WsRequestErrorCodes.WhiteboardTooLarge, ErrorCode(await client.Request("board_update", update)));
    }

    [Theory]
    [InlineData("/health/ready")]
    [InlineData("/health/live")]
    public async Task HealthChecks_Answer(string path)
    {
        var response = await host.CreateClient().GetAsync(path);

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
    }

    [Fact]
    public async Task WhiteboardsBlocked_Event_SwitchesOpenBoardToView()
    {
        var domain = await host.AddDomain();
        var (owner, token) = await host.AddUser(domain);
        var boardId = await host.AddBoard(domain, owner);
        await using var client = await WsClient.Connect(host.Server, domain.Addresses[0], token);
        await client.Request("board_open", new { boardId });
        await client.Next("board_info");

        // Blocking must push a new board_info that switches the open board to mode 1 with an empty
        // permission list.
        await host.Get<IWhiteboardBlocker>().BlockDomainWhiteboards(domain.Id);

        var info = (await client.Next("board_info")).GetProperty("d");
        Assert.Equal(1, info.GetProperty("mode").GetInt32());
        Assert.Empty(info.GetProperty("permissions").EnumerateArray());
    }

    [Fact]
    public async Task UserDisabled_Event_ClosesUsersSockets()
    {
        var domain = await host.AddDomain();
        var (user, token) = await host.AddUser(domain);
        await using var client = await WsClient.Connect(host.Server, domain.Addresses[0], token);

        // The event goes through the message sender, and the host must close the user's socket
        // with PolicyViolation.
        await host.Get<IMessageSender>().PublishEventAsync(new UserDisabledEvent { DomainId = domain.Id, UserId = user.Id });

        await client.WaitClosed();
        Assert.Equal(WebSocketCloseStatus.PolicyViolation, client.CloseStatus);
    }
}
