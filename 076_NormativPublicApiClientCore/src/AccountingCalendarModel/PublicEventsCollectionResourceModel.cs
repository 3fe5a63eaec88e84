/*
 * One page of events with Offset, Limit and Total. Items defaults to an empty array, so a response
 * without it gives no null.
 */
using System;

namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventsCollectionResourceModel
{
    public int Offset { get; set; }
    public int Limit { get; set; }
    public int Total { get; set; }
    public PublicEvent[] Items { get; set; } = Array.Empty<PublicEvent>();
}
