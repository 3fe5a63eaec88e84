/*
 * Periodically works through the recorded disconnect events and, as the time since each disconnect
 * passes configured thresholds, applies member-state, cursor, selection and spotlight changes in
 * the board's shared session state. A PeriodicTimer drives ExecuteAsync, which calls
 * ProcessSessionState once per tick. Events are grouped per domain and board, and the session
 * state comes from the first server found for that board. The resulting properties are sent as one
 * update group per board. An event is dropped when its board has no servers, when its session is a
 * member again, or once the largest timeout has passed.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Server.Configuration;
using TelnoVik.Talk.Whiteboards.Server.Extensions;
using TelnoVik.Talk.Whiteboards.Server.Sender;
using TelnoVik.Talk.Whiteboards.Server.Session.State;

namespace TelnoVik.Talk.Whiteboards.Server.Session;

public class WhiteboardSessionStateHostService : BackgroundService
{
    public WhiteboardSessionStateHostService(
        IWhiteboardDisconnectEventService whiteboardDisconnectEventService,
        IWhiteboardsServerFactory whiteboardsServerFactory,
        IWhiteboardUpdateSenderBuffer whiteboardUpdateSenderBuffer,
        WhiteboardSessionStateConfiguration configuration,
        ILogger<WhiteboardSessionStateHostService> logger)
    {
        _whiteboardDisconnectEventService = whiteboardDisconnectEventService;
        _whiteboardsServerFactory = whiteboardsServerFactory;
        _whiteboardUpdateSenderBuffer = whiteboardUpdateSenderBuffer;
        _configuration = configuration;
        _logger = logger;
        // Events older than this are removed after processing, so every smaller threshold gets its
        // chance to fire on earlier ticks.
        _removeDisconnectDuration = configuration.AfterDisconnectTtl.GetMaxTtl();
        _checkIntervalTimer = new PeriodicTimer(configuration.CheckInterval);
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                // Cancellation makes this throw OperationCanceledException, which the outer catch
                // swallows to end the loop.
                await _checkIntervalTimer.WaitForNextTickAsync(stoppingToken);
                // Errors from a single pass are logged, and the loop moves on to the next tick
                // instead of ending.
                try
                {
                    ProcessSessionState();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "Непредвиденная ошибка при обработки неперсистентного состояния доски");
                }
            }
        }
        catch (OperationCanceledException)
        {
            // ignore
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Непредвиденная ошибка при обработки неперсистентного состояния доски");
        }
    }

    internal void ProcessSessionState()
    {
        var disconnectEvents = _whiteboardDisconnectEventService.GetAll();

        // Grouping by (DomainId, WhiteboardKey) lets all events of one board share a single server
        // lookup and a single update group. Events from different link keys of the same board land
        // in the same group.
        foreach (var grouping in disconnectEvents.GroupBy(@event => (@event.DomainId, @event.WhiteboardKey)))
        {
            var servers = _whiteboardsServerFactory.GetServers(grouping.Key.DomainId, grouping.Key.WhiteboardKey);

            // No server holds this board any more, so all of its events are dropped without any
            // state changes.
            if (!servers.Any())
            {
                _whiteboardDisconnectEventService.Remove(grouping);
                continue;
            }

            // The session state is taken from the first server only.
            var sessionState = servers.First().SessionState;
            var properties = new List<WhiteboardSingleProperty>();

            foreach (var disconnectEvent in grouping)
            {
                // Example: with an event recorded 40 s ago and a 30 s cursor timeout, the duration
                // is 40 s, so the cursor-hide step runs.
                var disconnectDuration       = DateTime.UtcNow - disconnectEvent.EventDate;
                var memberState              = sessionState.GetOrAddMemberState(disconnectEvent.SessionHash);
                // Locking the member state keeps the reconnect check and the member changes from
                // interleaving with other threads that lock the same object.
                lock (memberState)
                {
                    // A session that is again a member through its link key has reconnected. Its
                    // event is dropped, and `continue` also skips the spotlight step for it.
                    if (HasMember(disconnectEvent.DomainId, disconnectEvent.WhiteboardLinkKey, disconnectEvent.SessionId))
                    {
                        _whiteboardDisconnectEventService.Remove(disconnectEvent);
                        continue;
                    }

                    properties.AddRange(ProcessMemberState(memberState, disconnectDuration));
                }

                properties.AddRange(ProcessSpotlightStates(sessionState, disconnectEvent, disconnectDuration));

                // Until the largest timeout has passed, the event stays in the store and is
                // checked again on every tick.
                if (disconnectDuration > _removeDisconnectDuration)
                    _whiteboardDisconnectEventService.Remove(disconnectEvent);
            }

            if (properties.Count != 0)
            {
                // Only boards that produced changes send an update, and the properties are upcast
                // to the base property type for the group.
                var updateGroup = new WhiteboardUpdateGroup(grouping.Key.DomainId, grouping.Key.WhiteboardKey, [.. properties.OfType<WhiteboardPropertyBase>()]);
                _whiteboardUpdateSenderBuffer.Send(updateGroup);
            }
        }
    }

    private bool HasMember(string domainId, string whiteboardLinkKey, string sessionId)
    {
        // True only when a server exists for the link key and that server returns a member for the
        // session id.
        return _whiteboardsServerFactory.GetServer(domainId, whiteboardLinkKey)?.GetMember(sessionId) != null;
    }

    /// <summary>
    /// The three steps are checked independently. Each runs only once its own timeout is exceeded
    /// and the member state reports a change through its out property, so one event can yield up to
    /// three properties.
    /// </summary>
    private IEnumerable<WhiteboardSingleProperty> ProcessMemberState(WhiteboardMemberState memberState, TimeSpan disconnectDuration)
    {
        var result = new List<WhiteboardSingleProperty>();

        if (disconnectDuration > _configuration.AfterDisconnectTtl.DisconnectUserTimeout
            && memberState.RemoveIfNeed(out var disconnectProperty))
        {
            result.Add(disconnectProperty);
        }

        if (disconnectDuration > _configuration.AfterDisconnectTtl.HideCursorTimeout
            && memberState.HideCursorIfNeed(out var cursorStateProperty))
        {
            result.Add(cursorStateProperty);
        }

        if (disconnectDuration > _configuration.AfterDisconnectTtl.HideSelectionTimeout
            && memberState.HideSelectionIfNeed(out var hideSelectionProperty))
        {
            result.Add(hideSelectionProperty);
        }

        return result;
    }

    private IEnumerable<WhiteboardSingleProperty> ProcessSpotlightStates(WhiteboardSessionState sessionState,  WhiteboardDisconnectEvent disconnectEvent, TimeSpan eventTimespan)
    {
        var result = new List<WhiteboardSingleProperty>();

        // The check is strict: a duration exactly equal to the spotlight timeout still returns no
        // properties.
        if (eventTimespan <= _configuration.AfterDisconnectTtl.DisableSpotlightTimeout)
            return [];

        // Every spotlight state tied to the disconnected session hash is asked to disable itself.
        // Only those that report a change contribute a property.
        foreach (var spotlightState in sessionState.GetSpotlightStatesBy(disconnectEvent.SessionHash))
        {
            if (spotlightState.DisableSpotlightIfNeed(out var property))
                result.Add(property);
        }

        return result;
    }

    private readonly PeriodicTimer _checkIntervalTimer;
    private readonly IWhiteboardDisconnectEventService _whiteboardDisconnectEventService;
    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory;
    private readonly IWhiteboardUpdateSenderBuffer _whiteboardUpdateSenderBuffer;
    private readonly WhiteboardSessionStateConfiguration _configuration;
    private readonly ILogger<WhiteboardSessionStateHostService> _logger;
    private readonly TimeSpan _removeDisconnectDuration;
}
