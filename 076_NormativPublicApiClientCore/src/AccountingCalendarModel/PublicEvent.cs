/*
 * Data shape of one calendar event, combining its type, payer, action, region, forms and
 * explanations. Date goes through DateOnlyConverter instead of Newtonsoft's default DateTime
 * handling.
 */
using System;
using System.Collections.Generic;
using Normativ.PublicApi.Client.Core.Helpers;
using Newtonsoft.Json;

namespace Normativ.PublicApi.Client.Core.AccountingCalendarModel;

public class PublicEvent
{
    public int Id { get; set; }

    [JsonConverter(typeof(DateOnlyConverter))]
    public DateTime Date { get; set; }

    public string? Description { get; set; }
    public PublicEventType? Type { get; set; }
    public PublicEventPayer? Payer { get; set; }
    public PublicEventAction? Action { get; set; }
    public PublicEventRegionSpecification? Region { get; set; }
    public int Priority { get; set; }
    /// <summary>
    /// The null! only silences the nullable warning: both lists stay null until deserialization or
    /// the caller sets them.
    /// </summary>
    public IList<PublicEventForm> Forms { get; set; } = null!;
    public IList<PublicEventExplanation> Explanations { get; set; } = null!;
}
