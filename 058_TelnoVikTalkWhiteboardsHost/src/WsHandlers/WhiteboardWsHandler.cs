/*
 * Serves WebSocket whiteboard sessions by dispatching the board_open, board_close and board_update
 * actions to per-board servers obtained from the server factory by domain and link key. Opening
 * resolves the link to a stored board, checks access and joins the session as a member. It then
 * pushes board info, other members' session state and an element snapshot over the back channel.
 * Updates are checked against that server, written into its session state, filtered by recorder,
 * view mode and reaction ownership, and passed to the sender buffer. Element snapshots come from a
 * shared cache, and a static per-board semaphore serializes cache misses.
 */
using System.Collections.Concurrent;
using System.Net.WebSockets;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.ExternalMessengerLinks.Entities;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Resources.Entities;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Throttling;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Host.Entities;
using TelnoVik.Talk.Whiteboards.Host.Enums;
using TelnoVik.Talk.Whiteboards.Host.Extensions;
using TelnoVik.Talk.Whiteboards.Host.WsHandlers.TelemetryCollector;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Permissions;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Server;
using TelnoVik.Talk.Whiteboards.Server.Cache;
using TelnoVik.Talk.Whiteboards.Server.Configuration;
using TelnoVik.Talk.Whiteboards.Server.Exceptions;
using TelnoVik.Talk.Whiteboards.Server.Extensions;
using TelnoVik.Talk.Whiteboards.Server.Helpers;
using TelnoVik.Talk.Whiteboards.Server.Limiter;
using TelnoVik.Talk.Whiteboards.Server.LifeCycle;
using TelnoVik.Talk.Whiteboards.Server.Messages;
using TelnoVik.Talk.Whiteboards.Server.Pools;
using TelnoVik.Talk.Whiteboards.Server.Sender;
using TelnoVik.Talk.Whiteboards.Server.Session;
using TelnoVik.Talk.Whiteboards.Server.Session.State;
using TelnoVik.Talk.Whiteboards.Services;
using TelnoVik.Talk.WebSockets;
using TelnoVik.Talk.WebSockets.Attributes;

namespace TelnoVik.Talk.Whiteboards.Host.WsHandlers;

/// <summary>
/// Requests through this handler are rate-limited by these attributes, with an allowance of 30 per
/// session and 1000 per client IP.
/// </summary>
[RateLimitBySession(AllowedRequestsAmount = 30)]
[RateLimitByIp(AllowedRequestsAmount = 1000)]
internal class WhiteboardWsHandler : WsRequestHandler
{
    /// <summary>
    /// Static, so every handler instance shares it. It holds one single-slot semaphore per domain
    /// and board key. Entries are removed after each load, so the dictionary only holds boards
    /// whose elements are loading at that moment.
    /// </summary>
    private static readonly ConcurrentDictionary<WhiteboardKey, SemaphoreSlim> WhiteboardLoadLocks = new ConcurrentDictionary<WhiteboardKey, SemaphoreSlim>();

    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory;
    private readonly IWhiteboardsService _whiteboardsService;
    private readonly IWhiteboardLinksService _whiteboardLinksService;
    private readonly IWhiteboardUpdateSenderBuffer _whiteboardUpdateSenderBuffer;
    private readonly IWhiteboardUpdatePool _whiteboardUpdatePool;
    private readonly IWhiteboardElementService _whiteboardElementPropertiesService;
    private readonly IWhiteboardCache _whiteboardCache;
    private readonly IWhiteboardMonitor _whiteboardMonitor;
    private readonly IWhiteboardConnectionLimiter _whiteboardConnectionLimiter;
    private readonly IWhiteboardDisconnectEventService _whiteboardDisconnectEventService;
    private readonly ITelemetryMetricsService _telemetryMetricsService;
    private readonly IExternalMessengerLinkRepository _externalMessengerLinkRepository;
    /// <summary>
    /// Read only for AllowUnauthorizedAccess, which decides whether sessions with neither a
    /// signed-in user nor a sign-in token may open boards.
    /// </summary>
    private readonly WhiteboardHostConfiguration _configuration;
    private readonly ILogger<WhiteboardWsHandler> _logger;

    /// <summary>
    /// The throttling provider is not kept here; it is passed only to the base handler together
    /// with the logger.
    /// </summary>
    public WhiteboardWsHandler(
        IWhiteboardsServerFactory whiteboardsServerFactory,
        IWhiteboardsService whiteboardsService,
        IWhiteboardLinksService whiteboardLinksService,
        IWhiteboardUpdateSenderBuffer whiteboardUpdateSenderBuffer,
        IWhiteboardUpdatePool whiteboardUpdatePool,
        IWhiteboardElementService whiteboardElementPropertiesService,
        IWhiteboardCache whiteboardCache,
        IWhiteboardMonitor whiteboardMonitor,
        IThrottlingProvider throttlingProvider,
        IWhiteboardConnectionLimiter whiteboardConnectionLimiter,
        IWhiteboardDisconnectEventService whiteboardDisconnectEventService,
        ITelemetryMetricsService telemetryMetricsService,
        IExternalMessengerLinkRepository externalMessengerLinkRepository,
        WhiteboardHostConfiguration configuration,
        ILogger<WhiteboardWsHandler> logger)
        : base(throttlingProvider, logger)
    {
        _whiteboardsServerFactory = whiteboardsServerFactory;
        _whiteboardsService = whiteboardsService;
        _whiteboardLinksService = whiteboardLinksService;
        _whiteboardUpdateSenderBuffer = whiteboardUpdateSenderBuffer;
        _whiteboardUpdatePool = whiteboardUpdatePool;
        _whiteboardElementPropertiesService = whiteboardElementPropertiesService;
        _whiteboardCache = whiteboardCache;
        _whiteboardMonitor = whiteboardMonitor;
        _whiteboardConnectionLimiter = whiteboardConnectionLimiter;
        _whiteboardDisconnectEventService = whiteboardDisconnectEventService;
        _telemetryMetricsService = telemetryMetricsService;
        _externalMessengerLinkRepository = externalMessengerLinkRepository;
        _configuration = configuration;
        _logger = logger;
    }

    /// <summary>
    /// Only board_open awaits I/O; board_close and board_update run synchronously. Any other action
    /// gets an UnknownAction error.
    /// </summary>
    protected override async Task<WsResponse> HandleInternal(WsRequest request)
    {
        switch (request.Action)
        {
            case "board_open":
                return await WhiteboardOpen(request);
            case "board_close":
                return WhiteboardClose(request);
            case "board_update":
                return WhiteboardUpdate(request);
        }

        return request.CreateErrorResponse("Unknown action", WsRequestErrorCodes.UnknownAction);
    }

    /// <summary>
    /// The timer covers the authorization check and the whole open flow. Metrics are sent after the
    /// using block ends, so the measured time is already closed, and they are sent for both
    /// successful and rejected opens.
    /// </summary>
    private async Task<WsResponse> WhiteboardOpen(WsRequest request)
    {
        var timeCollector = new WsHandlerTelemetryCollector();
        WsResponse response;
        using (timeCollector.Measure(WhiteboardWsHandlerTimer.OpenBoardTime))
        {
            // An anonymous user still counts as authorized when it carries a non-empty sign-in
            // token.
            var isAuthorizedSession = !request.Session.User.IsAnonymous || !string.IsNullOrEmpty(request.Session.User.SignInToken);
            response = (!_configuration.AllowUnauthorizedAccess && !isAuthorizedSession)
                ? request.CreateErrorResponse("Access forbidden", WsRequestErrorCodes.AccessForbidden)
                : await WhiteboardOpenInternal(request, isAuthorizedSession);
        }

        _telemetryMetricsService.Send(timeCollector.ToMetrics().ToArray());
        return response;
    }

    /// <summary>
    /// The steps run in a fixed order. The member must be joined before RegisterMemberState and
    /// SendWhiteboardSessionState, because both look the member up on the server and silently do
    /// nothing if it is absent. Board info goes out before state and elements.
    /// </summary>
    private async Task<WsResponse> WhiteboardOpenInternal(WsRequest request, bool isAuthorizedSession = true)
    {
        var user = request.Session.User;
        var domainId = user.DomainId;
        var requestData = request.ReadData<WhiteboardConnectRequest>();
        requestData.Validate();

        var whiteboardLinkKey = GetWhiteboardLinkKey(requestData);
        // Edit stays in effect only for the standalone case, where no stored board was found.
        var whiteboardLinkType = WhiteboardLinkType.Edit;
        WsWhiteboardWithLink? whiteboardWithLink = null;
        string whiteboardKey;
        try
        {
            whiteboardWithLink = await EnsureWhiteboardWithLink(domainId, whiteboardLinkKey);
            whiteboardKey = whiteboardWithLink.Whiteboard.Key;
            // Precedence is SyncDisabled, then blocked, then the link's own type. For example, a
            // blocked board opened through an Edit link joins as View, while a sync-disabled board
            // is SyncDisabled whatever its link type.
            whiteboardLinkType = whiteboardWithLink.Whiteboard.SyncDisabled
                ? WhiteboardLinkType.SyncDisabled
                : whiteboardWithLink.Whiteboard.IsBlocked
                    ? WhiteboardLinkType.View
                    : whiteboardWithLink.WhiteboardLink.Type;
        }
        catch (NotFoundException e)
        {
            // For an unauthorized session a missing link or board is not an error: the link key is
            // reused as the board key, and the session opens a standalone board. Authorized
            // sessions get ResourceNotFound with the exception message.
            if (!isAuthorizedSession)
                whiteboardKey = whiteboardLinkKey;
            else
                return request.CreateErrorResponse(e.Message, WsRequestErrorCodes.ResourceNotFound);
        }

        // The logging scope stays open until the method returns, so join, state and element
        // logging carry these keys.
        using var _ = LogContextScope.Create(("domainId", domainId), ("whiteboardKey", whiteboardKey), ("whiteboardLinkKey", whiteboardLinkKey));

        // whiteboardWithLink is null only for a standalone board of an unauthorized session; a
        // stored board is checked for every session.
        if (whiteboardWithLink != null && !whiteboardWithLink.Whiteboard.AccessAllowed(whiteboardWithLink.WhiteboardLink, user))
            return request.CreateErrorResponse("Access forbidden", WsRequestErrorCodes.AccessForbidden);

        // Reaching the member limit is logged as a warning and reported to the client as
        // AccessForbidden rather than as a failure.
        try
        {
            await WhiteboardServerJoin(request, domainId, whiteboardKey, whiteboardLinkKey, whiteboardLinkType);
        }
        catch (WhiteboardMemberLimitReachedException e)
        {
            _logger.LogWarning(e.Message);
            return request.CreateErrorResponse(e.Message, WsRequestErrorCodes.AccessForbidden);
        }

        // When ReplaySeconds is present, board_info is not sent again, and the session state and
        // elements below are narrowed to the replay window.
        if (!requestData.ReplaySeconds.HasValue)
        {
            if (whiteboardWithLink != null)
            {
                await SendWhiteboardBaseInfo(request, whiteboardWithLink);
            }
            else
            {
                await SendWhiteboardStandaloneBaseInfo(request, whiteboardKey);
            }
        }

        RegisterMemberState(request, domainId, whiteboardLinkKey);
        await SendWhiteboardSessionState(request, domainId, whiteboardLinkKey, requestData.ReplaySeconds);
        await SendWhiteboardElements(request, domainId, whiteboardKey, whiteboardLinkKey, requestData.ReplaySeconds);

        // The client gets success only if the back channel is still alive after all the sends
        // above; otherwise it gets a plain "Session closed" error.
        return request.Session.BackChannel.IsAlive ? request.CreateResponse(true) : request.CreateErrorResponse("Session closed");
    }

    /// <summary>
    /// Records the user's member properties in the server's shared session state and broadcasts
    /// whatever Update reports as changed. The member state is locked because other requests reach
    /// the same object through the session state.
    /// </summary>
    private void RegisterMemberState(WsRequest request, string domainId, string whiteboardLinkKey)
    {
        var server = _whiteboardsServerFactory.GetServer(domainId, whiteboardLinkKey);
        var member = server?.GetMember(request.SessionId);
        if (member == null)
            return;

        var memberState = server.SessionState.GetOrAddMemberState(member.SessionHash);
        IList<WhiteboardSingleProperty> updateProperties;
        lock (memberState)
        {
            updateProperties = memberState.Update(request.Session.User);
        }

        // Nothing is broadcast when no property changed, or when the session belongs to a
        // recorder, although the recorder's state is still updated.
        if (updateProperties.Count == 0 || request.Session.User.IsRecorder)
            return;

        // The group is addressed by the server's board key, not by the link key the client used.
        var updateGroup = new WhiteboardUpdateGroup(domainId, request.SessionId, server.WhiteboardKey, updateProperties.OfType<WhiteboardPropertyBase>().ToList());
        _whiteboardUpdateSenderBuffer.Send(updateGroup);
    }

    /// <summary>
    /// The replay cutoff is relative to the request's creation time. For example, CreateDate
    /// 12:00:30 with ReplaySeconds 30 gives 12:00:00, and stored changes older than that are left
    /// out.
    /// </summary>
    private async Task SendWhiteboardElements(WsRequest request, string domainId, string whiteboardKey, string whiteboardLinkKey, uint? replaySeconds)
    {
        var replayAfter = replaySeconds.HasValue
            ? request.CreateDate - TimeSpan.FromSeconds(replaySeconds.Value)
            : (DateTime?)null;

        var pooledUpdateGroups = _whiteboardUpdatePool.GetUpdateGroups(domainId, whiteboardKey).ToList();
        var storedElements = await LoadElements(domainId, whiteboardKey); // must be AFTER update group pool reading
        await SendWhiteboardElementsInternal(request, whiteboardLinkKey, replayAfter, storedElements, pooledUpdateGroups);
    }

    /// <summary>
    /// Builds one board_update group: stored element properties first, then every pooled update
    /// appended after them. Pooled groups are not filtered by the replay cutoff. The group is keyed
    /// by the link key, and nothing is sent when it ends up empty.
    /// </summary>
    private async Task SendWhiteboardElementsInternal(WsRequest request, string whiteboardLinkKey, DateTime? replayAfter, IEnumerable<WhiteboardElement> storedElements, IEnumerable<WhiteboardUpdateGroup> pooledUpdateGroups)
    {
        var initGroup = new WhiteboardUpdateGroup(whiteboardLinkKey, []);
        foreach (var element in storedElements)
        {
            AddElementToGroup(initGroup, element, replayAfter);
        }

        foreach (var updateGroup in pooledUpdateGroups)
        {
            initGroup.Update.AddRange(updateGroup.Update);
        }

        if (!initGroup.Update.Any())
            return;
        await request.Session.BackChannel.Send("board_update", initGroup);
    }

    /// <summary>
    /// The element is locked because cached elements are shared between handlers. An element last
    /// modified before the cutoff is skipped whole; otherwise each property is checked on its own.
    /// A property modified exactly at the cutoff is kept, because the comparison is strict.
    /// </summary>
    private static void AddElementToGroup(WhiteboardUpdateGroup updateGroup, WhiteboardElement element, DateTime? replayAfter)
    {
        lock (element)
        {
            if (replayAfter.HasValue && element.ModifyDate < replayAfter)
                return;

            foreach (var (_, elementProperty) in element.Properties)
            {
                if (replayAfter.HasValue && elementProperty.ModifyDate < replayAfter)
                    continue;

                updateGroup.Update.Add(elementProperty);
            }
        }
    }

    /// <summary>
    /// Double-checked loading: a cache hit returns at once. A miss waits on the per-board semaphore
    /// and checks the cache again, so waiters queued behind the first loader reuse its result
    /// instead of reading the store again.
    /// </summary>
    private async Task<IEnumerable<WhiteboardElement>> LoadElements(string domainId, string whiteboardKey)
    {
        var key = new WhiteboardKey(domainId, whiteboardKey);
        if (_whiteboardCache.TryGetElements(key, out var elements))
            return elements;

        var whiteboardLoadSemaphore = WhiteboardLoadLocks.GetOrAdd(key, _ => new SemaphoreSlim(1, 1));
        await whiteboardLoadSemaphore.WaitAsync();
        try
        {
            if (!_whiteboardCache.TryGetElements(key, out elements))
            {
                var storedElementsList = await _whiteboardElementPropertiesService.GetElements(key);
                elements = storedElementsList;

                _whiteboardCache.TryAddElements(key, elements);
            }
        }
        finally
        {
            // The semaphore is released before its entry is dropped; a later miss for the same
            // board creates a fresh semaphore but still checks the cache first.
            whiteboardLoadSemaphore.Release();
            WhiteboardLoadLocks.TryRemove(key, out _);
        }

        return elements;
    }

    /// <summary>
    /// Despite the nullable return type, this either returns both the board and its link or throws
    /// NotFoundException, first for a missing link and then for a missing board.
    /// </summary>
    private async Task<WsWhiteboardWithLink?> EnsureWhiteboardWithLink(string domainId, string whiteboardLinkKey)
    {
        var whiteboardLink = await _whiteboardLinksService.Get(domainId, whiteboardLinkKey);
        if (whiteboardLink == null)
        {
            _logger.LogWarning("Ссылка с идентификатором {whiteboardLinkKey} не найдена", whiteboardLinkKey);
            throw new NotFoundException("Board link not found");
        }

        var whiteboard = await _whiteboardsService.Get(domainId, whiteboardLink.WhiteboardKey);
        if (whiteboard == null)
        {
            _logger.LogWarning("Доска с идентификатором {whiteboardKey} не найдена", whiteboardLink.WhiteboardKey);
            throw new NotFoundException("Board not found");
        }

        return new(whiteboard, whiteboardLink);
    }

    /// <summary>
    /// Only the board owner receives owner content permissions; everyone else gets an empty list.
    /// The open mode follows the same precedence as the link type chosen at open time.
    /// </summary>
    private async Task SendWhiteboardBaseInfo(WsRequest request, WsWhiteboardWithLink whiteboardWithLink)
    {
        var contentPermissions = Array.Empty<string>();
        if (whiteboardWithLink.Whiteboard.IsOwner(request.Session.User))
        {
            contentPermissions = ContentPermission.OwnerPermissions;
        }

        var mode = whiteboardWithLink.Whiteboard.SyncDisabled
            ? WhiteboardOpenMode.SyncDisabled
            : whiteboardWithLink.Whiteboard.IsBlocked
                ? WhiteboardOpenMode.View
                : whiteboardWithLink.WhiteboardLink.Type.ToOpenMode();

        var messengerRoomId = await GetMessengerRoomId(whiteboardWithLink.Whiteboard);
        await request.Session.BackChannel.Send("board_info",
            new WhiteboardBaseInfo(whiteboardWithLink.Whiteboard.Key,
                                   whiteboardWithLink.Whiteboard.Title,
                                   mode,
                                   contentPermissions,
                                   messengerRoomId));
    }

    private async Task<string?> GetMessengerRoomId(Whiteboard whiteboard)
    {
        // No cancellation token is passed to the lookup. The room id is null when the board has no
        // messenger link.
        var link = await _externalMessengerLinkRepository.Get(whiteboard.DomainId, ExternalMessengerSource.ForWhiteboard(whiteboard.Key), default);
        return link?.MessengerRoomId;
    }

    /// <summary>
    /// A standalone board is presented with an empty title, Edit mode, owner permissions and no
    /// messenger room.
    /// </summary>
    private static async Task SendWhiteboardStandaloneBaseInfo(WsRequest request, string whiteboardKey)
    {
        await request.Session.BackChannel.Send("board_info",
                                               new WhiteboardBaseInfo(whiteboardKey,
                                                                      string.Empty,
                                                                      WhiteboardOpenMode.Edit,
                                                                      ContentPermission.OwnerPermissions,
                                                                      null));
    }

    /// <summary>
    /// Uses the request's BoardId as the link key. It answers true even when no server or member
    /// exists for it, so closing twice is harmless.
    /// </summary>
    private WsResponse WhiteboardClose(WsRequest request)
    {
        var requestData = request.ReadData<WhiteboardConnectRequest>();
        requestData.Validate();
        var user = request.Session.User;
        var whiteboardLinkKey = requestData.BoardId;
        var domainId = user.DomainId;
        WhiteboardCloseInternal(request, domainId, whiteboardLinkKey);
        return request.CreateResponse(true);
    }

    /// <summary>
    /// EnsureServer supplies the per-link server, created with the link type decided at open time.
    /// Anonymous users are identified by their anonymous id, or by the session id when that is
    /// null.
    /// </summary>
    private async Task<WhiteboardMember> WhiteboardServerJoin(WsRequest request, string domainId, string whiteboardKey, string whiteboardLinkKey, WhiteboardLinkType whiteboardLinkType)
    {
        var server = await _whiteboardsServerFactory.EnsureServer(domainId, whiteboardKey, whiteboardLinkKey, whiteboardLinkType);

        var user = request.Session.IsAnonymous
                       ? UserInfo.CreateAnonymous(request.Session.User.AnonymousName, request.Session.User.AnonymousId ?? request.SessionId)
                       : UserInfo.Create(
                           request.Session.User.UserId,
                           request.Session.User.Surname,
                           request.Session.User.FirstName,
                           request.Session.User.UserKey,
                           request.Session.User.Login);

        var member = new WhiteboardMember(request, user);
        // On disconnect the member leaves the server and a disconnect event is queued with both
        // board and link keys.
        member.AddDisconnectHandler(_ =>
        {
            server.RemoveMember(member);
            _whiteboardDisconnectEventService.Add(new WhiteboardDisconnectEvent(domainId, whiteboardKey, whiteboardLinkKey, member.SessionId, member.SessionHash));
        });

        await server.RegisterMember(member);
        // If the connection died while registering, the member is removed at once, so later steps
        // find no member and skip their sends.
        if (!member.IsAlive)
            server.RemoveMember(member);

        return member;
    }

    /// <summary>
    /// Sends to the joining member the session-state properties chosen by the predicate, which
    /// compares each entry with this member's own session hash and recorder state. Properties older
    /// than the replay cutoff are dropped; one exactly at the cutoff is kept.
    /// </summary>
    private async Task SendWhiteboardSessionState(WsRequest request, string domainId, string whiteboardLinkKey, uint? replaySeconds)
    {
        var server = _whiteboardsServerFactory.GetServer(domainId, whiteboardLinkKey);
        var member = server?.GetMember(request.SessionId);
        if (member == null)
            return;

        var replayAfter = replaySeconds.HasValue
            ? request.CreateDate - TimeSpan.FromSeconds(replaySeconds.Value)
            : (DateTime?)null;

        var updateData = server
                         .SessionState
                         .GetProperties((sessionHash, memberState) => sessionHash != member.SessionHash && memberState.IsRecorder())
                         .Where(p => !replayAfter.HasValue || (p.ModifyDate >= replayAfter.Value))
                         .OfType<WhiteboardPropertyBase>()
                         .ToList();
        // Revision 0 without a nonce loses every merge, which keeps this property from overwriting
        // an isCurrent value the client already holds.
        updateData.Add(WhiteboardPropertyHelper.CreateProperty(member.SessionHash, "isCurrent", "member", withNonce: false, rev: 0, false));

        // Sent through the member object rather than the raw back channel.
        var updateGroup = new WhiteboardUpdateGroup(domainId, request.SessionId, whiteboardLinkKey, updateData);
        await member.Send("board_update", updateGroup);
    }

    /// <summary>
    /// Removes the member by session id; a missing server is ignored silently.
    /// </summary>
    private void WhiteboardCloseInternal(WsRequest request, string domainId, string whiteboardLinkKey)
    {
        var server = _whiteboardsServerFactory.GetServer(domainId, whiteboardLinkKey);
        server?.RemoveMember(request.SessionId);
    }

    /// <summary>
    /// Checks run in order: host stopping, server exists, caller is a member, sync disabled, size
    /// limit. Session state receives the full update; only the filtered list reaches the sender
    /// buffer.
    /// </summary>
    private WsResponse WhiteboardUpdate(WsRequest request)
    {
        var data = request.ReadData<WhiteboardUpdateGroup>();
        data.Validate();

        // At this point BoardId still holds the client's link key; it is replaced with the board
        // key further down.
        var whiteboardLinkKey = GetWhiteboardLinkKey(data);
        var domainId = request.Session.User.DomainId;

        var server = _whiteboardsServerFactory.GetServer(domainId, whiteboardLinkKey);

        if (_whiteboardMonitor.HostState == WhiteboardHostLifecycleState.Stopping)
            return CreateServerStoppingResponse(request);

        if (server == null)
            return request.CreateErrorResponse("Server not found", WsRequestErrorCodes.ServerNotFound);

        var member = server.GetMember(request.SessionId);
        if (member == null)
            return request.CreateErrorResponse("Access deny", WsRequestErrorCodes.AccessForbidden);

        // Sync-disabled boards acknowledge updates without storing or forwarding anything.
        if (server.WhiteboardLinkType == WhiteboardLinkType.SyncDisabled)
            return request.CreateResponse(true);     // ничего не сохраняем и не отправляем. сразу отвечаем успешно

        var whiteboardKey = new WhiteboardKey(domainId, server.WhiteboardKey);

        if (_whiteboardCache.CheckLimitExceeded(whiteboardKey, data.Update))
        {
            using (LogContextScope.Create(
                ("domainId", domainId),
                ("userId", request.Session.User.UserId),
                ("anonymousId", request.Session.User.AnonymousId),
                ("sessionId", request.SessionId),
                ("whiteboardKey", server.WhiteboardKey),
                ("whiteboardLinkKey", whiteboardLinkKey)))
            {
                _logger.LogWarning("Elements count limit exceeded");
            }

            return request.CreateErrorResponse("Elements count limit exceeded", WsRequestErrorCodes.WhiteboardTooLarge);
        }

        // These overwrite whatever the client sent, so downstream consumers see the board key, the
        // caller's domain and the real session id.
        data.BoardId = whiteboardKey.BoardId;
        data.DomainId = whiteboardKey.DomainId;
        data.SessionId = request.SessionId;

        try
        {
            server.SessionState.Update(member.SessionHash, data);
        }
        catch (WhiteboardUpdateSessionException e)
        {
            // Session-state rejections reach the client with the error code carried by the
            // exception.
            return request.CreateErrorResponse(e.Message, e.ErrorCode);
        }

        FilterUpdateData(data.Update, request.Session, server, member);
        _whiteboardUpdateSenderBuffer.Send(data);

        // The host state is checked again because it can change while the update is processed. The
        // update has already been buffered, yet the client is told the server is stopping.
        return _whiteboardMonitor.HostState == WhiteboardHostLifecycleState.Stopping ? CreateServerStoppingResponse(request) : request.CreateResponse(true);
    }

    /// <summary>
    /// Filters the list in place. Recorder sessions keep only spotlight properties, view links drop
    /// persistent properties, and reaction properties survive only when they belong to this member.
    /// Each filter applies to what earlier ones left.
    /// </summary>
    private static void FilterUpdateData(List<WhiteboardPropertyBase> updateData, WsUserSession session, IWhiteboardServer server, IWhiteboardMember member)
    {
        if (session.User.IsRecorder)
        {
            updateData.RemoveAll(property => property.Type != "spotlight");
        }

        if (server.WhiteboardLinkType == WhiteboardLinkType.View)
            updateData.RemoveAll(p => p.IsPersistent());

        // The reaction properties are copied into an array first, so the list is not modified
        // while it is being enumerated.
        var reactionsProps = updateData.Where(p => p.Name.StartsWith("reactions")).ToArray();
        if (reactionsProps.Length != 0)
        {
            var notCurrentMemberReactionProps = reactionsProps.Where(p => !IsReactionCreatedByMember(member, p));
            foreach (var property in notCurrentMemberReactionProps)
            {
                updateData.Remove(property);
            }
        }
    }

    private static bool IsReactionCreatedByMember(IWhiteboardMember member, WhiteboardPropertyBase p)
    {
        // The owner id is whatever follows "reactions" and one separator character. For example,
        // "reactions:u42" gives "u42", which must equal the member's anonymous id or user key.
        var memberId = p.Name[("reactions".Length + 1)..];
        if (member.User.IsAnonymous)
            return memberId == member.User.AnonymousId;
        return memberId == member.User.UserKey;
    }

    /// <summary>
    /// Used both before processing starts and after buffering, whenever the host reports Stopping.
    /// </summary>
    private static WsResponse CreateServerStoppingResponse(WsRequest request)
    {
        return request.CreateErrorResponse("Send data error. Server stopping", WsRequestErrorCodes.ServerStopping);
    }

    /// <summary>
    /// Reads BoardId from any message implementing IBoardId. Both callers pass a client message, so
    /// the value is the client-supplied link key.
    /// </summary>
    private static string GetWhiteboardLinkKey<T>(T message)
        where T : IBoardId
    {
        return message.BoardId;
    }
}
