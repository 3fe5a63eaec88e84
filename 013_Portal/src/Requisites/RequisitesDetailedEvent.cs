/*
 * A requisites event that also carries the entity's requisites before the change, and Previous may
 * be null.
 */
using JetBrains.Annotations;
using Portal.Common;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    public class RequisitesDetailedEvent : RequisitesEvent
    {
        [CanBeNull]
        public Requisites Previous { get; set; }
    }
}
