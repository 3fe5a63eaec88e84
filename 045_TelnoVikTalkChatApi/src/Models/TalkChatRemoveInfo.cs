/*
 * Records who removed a message and when; both may be null.
 */
using System;

using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatRemoveInfo
{
    public TalkUser? RemovedBy { get; set; }

    public DateTime? Removed { get; set; }
}
