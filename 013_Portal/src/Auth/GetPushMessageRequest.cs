/*
 * Identifies a push message by its PushId Guid, unchecked, so Guid.Empty passes.
 */
using System;

namespace Portal.Auth
{
    public class GetPushMessageRequest
    {
        public Guid PushId { get; set; }
    }
}
