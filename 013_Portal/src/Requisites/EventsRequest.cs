/*
 * Carries optional event-reading parameters (offset, count, field and change lists, event types,
 * filter, read direction); every member is nullable and settable, so each may be left unset.
 */
using System.Collections.Generic;
using Kontur.Rest.Filter;
using Portal.Common;

namespace Portal.Requisites
{
    public class EventsRequest
    {
        public long? Offset { get; set; }
        public int? Take { get; set; }
        public IList<string> Fields { get; set; }
        public IList<string> Changed { get; set; }
        public IList<EventType> Types { get; set; }
        public IFilter Filter { get; set; }
        public bool? ReadFromEnd { get; set; }
    }
}
