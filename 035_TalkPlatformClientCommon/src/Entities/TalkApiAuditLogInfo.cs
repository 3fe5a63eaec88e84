/*
 * A plain mutable container for one audit entry: a timestamp plus string fields for domain,
 * session, actor, email, IP and device, with no validation or behavior.
 */
using System;

namespace Talk.Platform.Client.Common.Entities
{
    public class TalkApiAuditLogInfo
    {
        /// <summary>
        /// Nothing here fixes the DateTimeKind, so whoever fills this decides whether the value is
        /// UTC or local time.
        /// </summary>
        public DateTime Timestamp { get; set; }
        public string DomainId { get; set; }
        public string SessionId { get; set; }
        public string ActorType { get; set; }
        public string ActorId { get; set; }
        public string Email { get; set; }
        public string ActorIp { get; set; }
        public string DeviceId { get; set; }
    }
}
