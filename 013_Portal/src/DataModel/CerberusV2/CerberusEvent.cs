/*
 * Base event with type, id, service name and metadata; CerberusEventConverter picks the subclass
 * to read from Type.
 */
using System;

namespace Portal.DataModel.CerberusV2
{
    public class CerberusEvent
    {
        public CerberusEventType Type { get; set; }

        public Guid Id { get; set; }

        public string Service { get; set; }

        public CerberusEventMetadata Metadata { get; set; }
    }
}
