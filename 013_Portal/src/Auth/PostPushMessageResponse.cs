/*
 * Holds the PushId Guid of a posted push message.
 */
using System;

namespace Portal.Auth
{
    public class PostPushMessageResponse
    {
        public Guid PushId { get; set; }
    }
}
