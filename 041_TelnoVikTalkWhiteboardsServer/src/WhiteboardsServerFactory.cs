/*
 * Keeps a process-wide registry of whiteboard servers, one per domain and link key, and for each
 * domain and board key the list of link keys in use. EnsureServer creates or reuses a server,
 * attaches the board's shared session state and records the link. The server's empty-members
 * callback undoes both steps and drops the session state once the board has no links left. Lookups
 * by link or by board, the active-board list, the server-count gauge and the host-wide Stop all
 * read the same two static dictionaries.
 */
using System.Collections.Concurrent;
using System.Collections.Immutable;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server.Activity;
using TelnoVik.Talk.Whiteboards.Server.LifeCycle;
using TelnoVik.Talk.Whiteboards.Server.Limiter;
using TelnoVik.Talk.Whiteboards.Server.Session;
using TelnoVik.Talk.Whiteboards.Server.Session.State;

namespace TelnoVik.Talk.Whiteboards.Server;

public class WhiteboardsServerFactory : IWhiteboardsServerFactory
{
    public WhiteboardsServerFactory(
        IWhiteboardMonitor whiteboardMonitor,
        IWhiteboardConnectionLimiter whiteboardConnectionLimiter,
        IWhiteboardSessionStateService whiteboardSessionStateService,
        IWhiteboardActivityService whiteboardActivityService,
        ITalkMeterFactory talkMeterFactory,
        ILogger<WhiteboardsServerFactory> logger)
    {
        // The gauge reads the static dictionary, so it counts servers from every factory instance.
        talkMeterFactory.CreateObservableGauge<long>("active_boards_count", () => Servers.Count, description: "Число активных досок");

        _whiteboardMonitor = whiteboardMonitor;
        _whiteboardConnectionLimiter = whiteboardConnectionLimiter;
        _whiteboardSessionStateService = whiteboardSessionStateService;
        _whiteboardActivityService = whiteboardActivityService;
        _logger = logger;
    }

    public async Task<IWhiteboardServer> EnsureServer(string domainId, string whiteboardKey, string whiteboardLinkKey, WhiteboardLinkType whiteboardLinkType)
    {
        // No cancellation token is passed, so only the end of the process ends this wait.
        if (_whiteboardMonitor.HostState == WhiteboardHostLifecycleState.Stopping)
            //  бесконечное ожидание, чтобы клиент не воспринял отказ как результат попытки переподключения
            //  и не обработал какие-либо данные.
            await Task.Delay(-1);

        var serverKey = BuildServerKey(domainId, whiteboardLinkKey);
        var boardKey = BuildServerKey(domainId, whiteboardKey);
        // The state is fetched or created before the server lookup, so it exists for the board
        // whether or not a server for this link exists already.
        var sessionState = _whiteboardSessionStateService.GetOrAdd(boardKey);
        // Concurrent GetOrAdd calls may each run the factory, and only one result is kept; each
        // callback refers through created to the server its own factory built.
        WhiteboardServer? created = null;
        var server = Servers.GetOrAdd(serverKey, name => created = new WhiteboardServer(domainId, whiteboardKey, whiteboardLinkKey, whiteboardLinkType, new MembersService<IWhiteboardMember>(), sessionState, _whiteboardConnectionLimiter, _whiteboardActivityService, () =>
        {
            // Only this server is removed, and only while it still has no members: a member that
            // joined meanwhile keeps it, and a newer server of the link keeps its entry and link.
            if (created!.GetMembers().Any() || !Servers.TryRemove(new KeyValuePair<WhiteboardKey, WhiteboardServer>(name, created)))
                return;

            // AddOrUpdate returns the updated list, with this link taken out. If the board had no
            // entry, an empty list is stored so the next step can clear it. For example, links [a,
            // b] with a removed leave [b], and the method returns here.
            var oldLinkedKeys = LinkedServerKeys.AddOrUpdate(boardKey, _ => [], (_, oldValue) => oldValue.Remove(whiteboardLinkKey));
            if (oldLinkedKeys.Length > 0)
                return;

            // Matches only the same empty array stored above; if EnsureServer added a link in
            // between, the entry and the session state stay.
            if (LinkedServerKeys.TryRemove(new KeyValuePair<WhiteboardKey, ImmutableArray<string>>(boardKey, oldLinkedKeys)))
                _whiteboardSessionStateService.Remove(boardKey);
        }, _logger));
        // Run after GetOrAdd for new and existing servers alike; the Contains check keeps the list
        // free of duplicates when the link is already recorded.
        LinkedServerKeys.AddOrUpdate(
            boardKey,
            _ => [whiteboardLinkKey],
            (_, oldValue) => oldValue.Contains(whiteboardLinkKey) ? oldValue : oldValue.Add(whiteboardLinkKey));
        return server;
    }

    public IWhiteboardServer? GetServer(string domainId, string whiteboardLinkKey)
    {
        var name = BuildServerKey(domainId, whiteboardLinkKey);
        return Servers.TryGetValue(name, out var server) ? server : null;
    }

    public bool Exists(string domainId, string whiteboardLinkKey)
    {
        var name = BuildServerKey(domainId, whiteboardLinkKey);
        return Servers.ContainsKey(name);
    }

    public void Stop()
    {
        _logger.LogInformation("Остановка серверов белых досок...");
        // Values is a snapshot, so servers that remove themselves through their empty callback
        // during Stop do not disturb the loop.
        foreach (var server in Servers.Values)
        {
            _logger.LogInformation("Остановка сервера: {whiteboardKey} / {whiteboardLinkKey}", server.WhiteboardKey, server.WhiteboardLinkKey);
            server.Stop();
        }

        _logger.LogInformation("Серверы белых досок остановлены");
    }

    /// <summary>
    /// Iterator: nothing is read until it is enumerated, and listed link keys whose server is
    /// already gone are skipped.
    /// </summary>
    public IEnumerable<IWhiteboardServer> GetServers(string domainId, string whiteboardKey)
    {
        var boardKey = BuildServerKey(domainId, whiteboardKey);
        if (!LinkedServerKeys.TryGetValue(boardKey, out var linkedKeys))
            yield break;
        foreach (var serverKey in linkedKeys)
        {
            var key = BuildServerKey(domainId, serverKey);
            if (Servers.TryGetValue(key, out var server))
                yield return server;
        }
    }

    /// <summary>
    /// Distinct collapses several links of one board into a single domain and board entry.
    /// </summary>
    public IEnumerable<WhiteboardKey> GetActiveWhiteboards() => Servers.Values.Select(s => new WhiteboardKey(s.DomainId, s.WhiteboardKey)).Distinct();

    private static WhiteboardKey BuildServerKey(string domainId, string whiteboardLinkKey) => new(domainId, whiteboardLinkKey);

    /// <summary>
    /// Static, so every factory instance and the gauge share one registry per process.
    /// </summary>
    private static readonly ConcurrentDictionary<WhiteboardKey, WhiteboardServer> Servers = new();
    private static readonly ConcurrentDictionary<WhiteboardKey, ImmutableArray<string>> LinkedServerKeys = new();

    private readonly IWhiteboardMonitor _whiteboardMonitor;
    private readonly IWhiteboardConnectionLimiter _whiteboardConnectionLimiter;
    private readonly IWhiteboardSessionStateService _whiteboardSessionStateService;
    private readonly IWhiteboardActivityService _whiteboardActivityService;
    private readonly ILogger<WhiteboardsServerFactory> _logger;
}
