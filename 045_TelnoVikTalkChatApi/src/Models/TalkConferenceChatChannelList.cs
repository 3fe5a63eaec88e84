/*
 * Container record for an optional array of conference channel summaries.
 */
using JetBrains.Annotations;

namespace TelnoVik.Talk.Chat.Api.Models;

[PublicAPI]
public record TalkConferenceChatChannelList(
    TalkConferenceChatChannel[]? Channels
);
