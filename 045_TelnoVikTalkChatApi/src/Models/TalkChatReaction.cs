/*
 * Single reaction on a message by one author, with its creation time and a Removed flag.
 */
using System;

using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatReaction
{
    public string? Reaction { get; set; }

    public DateTime Created { get; set; }

    public TalkUserRef? CreatedBy { get; set; }

    public string? MessageId { get; set; }

    public bool Removed { get; set; }
}
