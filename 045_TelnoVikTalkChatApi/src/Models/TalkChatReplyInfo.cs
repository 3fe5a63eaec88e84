/*
 * Summary of the message being replied to: author, text, its id and whether it was removed.
 */
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatReplyInfo
{
    public TalkUserRef? CreatedBy { get; set; }

    public string? Text { get; set; }

    public string? MessageId { get; set; }

    public bool Removed { get; set; }
}
