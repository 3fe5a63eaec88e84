/*
 * Channel summary with participants, total message count and the optional most recent message.
 */
using JetBrains.Annotations;

namespace TelnoVik.Talk.Chat.Api.Models;

[PublicAPI]
public record TalkConferenceChatChannel(
    string ChannelId,
    TalkChatChannelUserRef?[] Participants,
    int MessagesCount,
    TalkChatMessage? LastMessage
);
