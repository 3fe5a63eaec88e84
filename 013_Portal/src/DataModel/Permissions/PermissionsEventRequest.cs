/*
 * Query parameters for reading permission events: optional offset, count, direction and event-type
 * filter, plus a static limit value of 1000.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.DataModel.Permissions
{
    public class PermissionsEventRequest
    {
        public static int MaxCountEventsInOneRequest = 1000;

        public long? Offset { get; set; }

        public int? Take { get; set; }

        public bool? ReadFromEnd { get; set; }

        public IList<EventType> Types { get; set; }
    }
}
