/*
 * Paging request for the certificate event feed: start offset, page size, a read-from-end flag and
 * the event types to include.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Certificates
{
    public class EventsRequest
    {
        public long? Offset { get; set; }

        public int? Take { get; set; }

        public bool? ReadFromEnd { get; set; }

        public IList<EventType> Types { get; set; }
    }
}
