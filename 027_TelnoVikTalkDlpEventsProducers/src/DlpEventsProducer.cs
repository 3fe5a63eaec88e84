/*
 * Publishes DLP events to the message bus after filtering and enriching them. Events whose
 * requirement is unsatisfied are dropped, and so are room events for stream rooms. Conference
 * events get their current conference key, and each published event is stamped with version 1.
 * RunProduce starts the same path without awaiting it and logs failures.
 */
using System;
using System.Threading.Tasks;
using Backyard.Messaging;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.ConferencesHistory.Services;
using TelnoVik.Talk.Dlp.Common.Models;
using TelnoVik.Talk.Dlp.Common.Models.Vcs;
using TelnoVik.Talk.Dlp.EventsProducers.Cache;
using TelnoVik.Talk.ConferencesHistory.Entities;
using Talk.Platform.Common.Extensions;

namespace TelnoVik.Talk.Dlp.EventsProducers;

public sealed class DlpEventsProducer : IDlpEventsProducer
{
    public DlpEventsProducer(
        IMessageSender messageSender,
        IRoomsCache roomsCache,
        IConferencesHistoryService conferencesHistoryService,
        ILogger<DlpEventsProducer> logger)
    {
        this.messageSender = messageSender;
        this.roomsCache = roomsCache;
        this.conferencesHistoryService = conferencesHistoryService;
        this.logger = logger;
    }

    public async Task Produce<T>(DlpSendRequirement requirement, T @event)
        where T : DlpEventBase, new()
    {
        if (!requirement.Satisfied)
            return;

        // Room events consult the rooms cache. A room that was not found counts as not a stream,
        // so its event still goes out.
        if (@event is DlpRoomEventBase dlpRoomEvent)
        {
            var room = await roomsCache.Get(dlpRoomEvent.DomainId, dlpRoomEvent.RoomName);
            if (room.IsStream)
                return;
        }

        // This check is separate from the room case, so an event matching both types goes through
        // both steps in order. The key is set before publishing.
        if (@event is DlpConferenceEventBase dlpConferenceEvent)
        {
            var conferenceHistoryEntity = await conferencesHistoryService.GetOrAddCurrentConference(dlpConferenceEvent.DomainId, dlpConferenceEvent.RoomName, true);
            dlpConferenceEvent.ConferenceKey = conferenceHistoryEntity.Key;
        }

        // The version is overwritten on every event that reaches this point, whatever the caller
        // set.
        @event.Version = 1;
        await messageSender.PublishEventAsync(@event);
    }

    public void RunProduce<T>(DlpSendRequirement requirement, T @event)
        where T : DlpEventBase, new()
    {
        // The task is not awaited, so the caller returns before publishing finishes. Exceptions go
        // to the callback, which logs a warning naming the event's runtime type.
        Produce(requirement, @event)
            .SafeFireAndForget(e => logger.LogWarning(e, "Ошибка при отправке события {EventName} в очередь DLP", @event.GetType().Name));
    }

    private IMessageSender messageSender;
    private IRoomsCache roomsCache;
    private IConferencesHistoryService conferencesHistoryService;
    private ILogger<DlpEventsProducer> logger;
}
