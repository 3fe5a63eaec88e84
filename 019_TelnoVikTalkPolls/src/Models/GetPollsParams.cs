/*
 * Immutable query description for listing a room's polls: domain and room, optional publish-date
 * and created-date ranges, a page size, whether unpublished polls are included, the sort direction
 * and the date field to order by. The constructor is private, so callers go through the static
 * factories. These factories pick OrderField and decide whether a single date becomes a lower or
 * an upper bound.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.Talk.Polls.Models;

[PublicAPI]
public record GetPollsParams
{
    /// <summary>
    /// Parameter names match the property names, which is why each assignment uses this. to reach
    /// the property rather than the parameter.
    /// </summary>
    private GetPollsParams(
        string DomainId, string RoomName,
        DateTime? FromPublishDate = null, DateTime? ToPublishDate = null,
        DateTime? FromCreatedDate = null, DateTime? ToCreatedDate = null,
        PollOrderField? OrderField = null,
        int PageSize = 0, bool IncludeUnpublished = false, bool AscendingOrder = false)
    {
        this.DomainId = DomainId;
        this.RoomName = RoomName;
        this.OrderField = OrderField;
        this.FromPublishDate = FromPublishDate;
        this.ToPublishDate = ToPublishDate;
        this.FromCreatedDate = FromCreatedDate;
        this.ToCreatedDate = ToCreatedDate;
        this.PageSize = PageSize;
        this.IncludeUnpublished = IncludeUnpublished;
        this.AscendingOrder = AscendingOrder;
    }

    public string DomainId { get; }
    public string RoomName { get; }
    public DateTime? FromPublishDate { get; }
    public DateTime? ToPublishDate { get; }
    public DateTime? FromCreatedDate { get; }
    public DateTime? ToCreatedDate { get; }
    public int PageSize { get; }
    public bool IncludeUnpublished { get; }
    public bool AscendingOrder { get; }
    public PollOrderField? OrderField { get; }

    public static GetPollsParams CreateByPublishDate(
        string domainId, string roomName,
        DateTime? fromPublishDate = null, DateTime? toPublishDate = null,
        int pageSize = 0, bool includeUnpublished = false, bool ascendingOrder = false)
        => new(domainId, roomName,
            FromPublishDate:fromPublishDate, ToPublishDate:toPublishDate,
            OrderField:PollOrderField.PublishDate,
            PageSize:pageSize, IncludeUnpublished:includeUnpublished, AscendingOrder:ascendingOrder);

    /// <summary>
    /// Turns one date into half of a range, depending on direction. With ascendingOrder true and
    /// publishDate 10:00, FromPublishDate becomes 10:00 and ToPublishDate stays null; with false,
    /// the date goes to ToPublishDate instead. The named fromPublishDate and toPublishDate
    /// arguments exist only on the range overload, so both branches resolve there rather than back
    /// into this method.
    /// </summary>
    public static GetPollsParams CreateByPublishDate(
        string domainId, string roomName, DateTime? publishDate = null,
        int pageSize = 0, bool includeUnpublished = false, bool ascendingOrder = false)
        => ascendingOrder
            ? CreateByPublishDate(domainId, roomName, fromPublishDate:publishDate, pageSize:pageSize, includeUnpublished:includeUnpublished, ascendingOrder:ascendingOrder)
            : CreateByPublishDate(domainId, roomName, toPublishDate:publishDate, pageSize:pageSize, includeUnpublished:includeUnpublished, ascendingOrder:ascendingOrder);

    /// <summary>
    /// Orders by CreatedDate and keeps any publish-date range as a filter. createdDate becomes
    /// FromCreatedDate when ascending and ToCreatedDate when descending, and the other created
    /// bound stays null.
    /// </summary>
    public static GetPollsParams CreateByCreatedDate
        (string domainId, string roomName, DateTime? fromPublishDate = null, DateTime? toPublishDate = null, DateTime? createdDate = null, int pageSize = 0, bool includeUnpublished = false, bool ascendingOrder = false)
        => ascendingOrder
            ? Create(domainId, roomName, fromPublishDate, toPublishDate, fromCreatedDate:createdDate, paginatedBy:PollOrderField.CreatedDate, pageSize:pageSize, includeUnpublished:includeUnpublished, ascendingOrder:ascendingOrder)
            : Create(domainId, roomName, fromPublishDate, toPublishDate, toCreatedDate:createdDate, paginatedBy:PollOrderField.CreatedDate, pageSize:pageSize, includeUnpublished:includeUnpublished, ascendingOrder:ascendingOrder);

    /// <summary>
    /// Passes every value through unchanged. paginatedBy lands in OrderField and may stay null,
    /// whereas the other factories always set it.
    /// </summary>
    public static GetPollsParams Create
    (string domainId, string roomName, DateTime? fromPublishDate = null, DateTime? toPublishDate = null, DateTime? fromCreatedDate = null, DateTime? toCreatedDate = null, PollOrderField? paginatedBy = null, int pageSize = 0, bool includeUnpublished = false, bool ascendingOrder = false)
        => new(domainId, roomName, fromPublishDate, toPublishDate, fromCreatedDate, toCreatedDate, paginatedBy, pageSize, includeUnpublished, ascendingOrder);
}
