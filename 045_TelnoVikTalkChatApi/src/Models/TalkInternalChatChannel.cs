/*
 * Internal channel view that pairs participant refs with stored artefacts, which default to null
 * when omitted.
 */
using TelnoVik.Talk.Chat.Entities;

namespace TelnoVik.Talk.Chat.Api.Models;

public record TalkInternalChatChannel(
    string ChannelId,
    string RoomName,
    DateTime CreatedDate,
    DateTime? ClosedDate,
    TalkChatChannelUserRef[] Participants,
    ChatChannelArtefacts Artefacts = null!
);
