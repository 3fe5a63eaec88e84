/*
 * Query for reading a channel's messages. Channel is the only [Required] member under
 * DataAnnotations validation; every other member is optional and keeps its default (null, zero or
 * false) when not supplied.
 */
using System;
using System.ComponentModel.DataAnnotations;

using TelnoVik.Talk.Chat.Entities;

namespace TelnoVik.Talk.Chat.Api.Models;

public class TalkChatGetMessagesQuery
{
    [Required]
    public string Channel { get; set; } = null!;

    public DateTime? FromDate { get; set; }

    public int PageSize { get; set; }

    public bool Next { get; set; }

    public bool OnlyMyThreads { get; set; }

    public bool OnlyWithMyReactions { get; set; }

    public ChatMessageStatus? Status { get; set; }

    public ChatMessageSortField? SortField { get; set; }
}
