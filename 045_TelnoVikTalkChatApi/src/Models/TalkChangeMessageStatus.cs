/*
 * Request body carrying only the new ChatMessageStatus for a message.
 */
using TelnoVik.Talk.Chat.Entities;

namespace TelnoVik.Talk.Chat.Api.Models;

public record TalkChangeMessageStatus(ChatMessageStatus Status);
