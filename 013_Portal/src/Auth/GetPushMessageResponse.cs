/*
 * Reports a push message's PushId, its PushAuthStatus and a TotpCode string.
 */
using System;

namespace Portal.Auth
{
    public class GetPushMessageResponse
    {
        public Guid PushId { get; set; }
        public PushAuthStatus Status { get; set; }
        public string TotpCode { get; set; }
    }
}
