/*
 * Result of GetAllEvents; Events defaults to an empty array instead of null.
 */
using System;

namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEventsModel
{
    public PublicEvent[] Events { get; set; } = Array.Empty<PublicEvent>();
}
