/*
 * ResendInviteRequest sends an existing invite again and can also reset its expiration.
 */
using System;

namespace Portal.DataModel.Invites
{
    public class ResendInviteRequest
    {
        public Guid InviteId { get; set; }
        public bool UpdateExpiration { get; set; }
        public string IpAddress { get; set; }
    }
}
