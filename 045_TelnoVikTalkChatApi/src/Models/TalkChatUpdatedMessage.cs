/*
 * Status change notice identifying a message and its channel, with the new status and update time.
 */
using System;

using TelnoVik.Talk.Chat.Entities;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatUpdatedMessage
{
    public string? Id { get; set; }

    public string? ChannelId { get; set; }

    public ChatMessageStatus Status { get; set; }

    public DateTime Updated { get; set; }
}
