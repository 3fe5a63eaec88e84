/*
 * Stores, for one domain's calendar event, the federation attendees split into required and
 * optional lists. It supports soft removal and keeps a Modified timestamp.
 */
using Backyard.Data;

using TelnoVik.Talk.Federations.Calendar;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.Federations.Entities;

public class FederationsCalendarEventAttendee : IHasPrimaryKey<string>, IDomainEntity, IRemovableEntity
{
    public string DomainId { get; init; } = null!;
    public string CommonEventId { get; init; } = null!;
    /// <summary>
    /// This stays null unless the event is tied to a master event, which is why it is the only id
    /// here that can be null.
    /// </summary>
    public string? MasterCommonEventId { get; init; }

    public FederationAttendee[] RequiredAttendees { get; init; } = [];
    public FederationAttendee[] OptionalAttendees { get; init; } = [];
    public DateTime Modified { get; init; }


    public bool IsRemoved { get; set; }
    public DateTime? RemovedDate { get; set; }
    public string? RemovedByUserId { get; set; }

    public string Id { get; init; } = string.Empty;
}
