/*
 * Maps participants from a create request to channel entity participants, using lookup
 * dictionaries to turn user keys into user ids and anonymous ids into display names.
 */
using TelnoVik.Talk.Chat.Api.Models;
using TelnoVik.Talk.Chat.Entities;

namespace TelnoVik.Talk.Chat.Api.Extensions;

public static class TalkChatChannelParticipantExtensions
{
    public static ChatChannelParticipant[] ToParticipants(this TalkChatChannelParticipant[] participants, Dictionary<string, string> anonymousInfo, Dictionary<string, Platform.Users.Domain.User> usersInfo)
    {
        return participants.Select(p => p.ToParticipant(anonymousInfo, usersInfo)).ToArray();
    }

    public static ChatChannelParticipant ToParticipant(this TalkChatChannelParticipant participant, Dictionary<string, string> anonymousInfo, Dictionary<string, Platform.Users.Domain.User> usersInfo)
    {
        // The stored value is the user's Id rather than the key; a key missing from usersInfo
        // gives a null UserId, and an unknown anonymous id gets an empty name instead of failing.
        var userId = participant.UserKey is not null && usersInfo.TryGetValue(participant.UserKey, out var user) ? user.Id : null;
        var anonName = participant.AnonymousId is not null && anonymousInfo.TryGetValue(participant.AnonymousId, out var anon) ? anon : "";
        return new ChatChannelParticipant(userId, participant.AnonymousId, anonName);
    }
}
