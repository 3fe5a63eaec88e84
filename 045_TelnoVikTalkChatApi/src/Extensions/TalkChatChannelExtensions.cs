/*
 * Converts between the stored ChatChannel entity and the API channel models, and answers
 * membership questions about a channel. ToChatChannel builds a new entity from a create request,
 * giving it a fresh GUID id and a key derived from its participants. ToTalkInternalChatChannel
 * then swaps participants for user refs that the caller supplies, such as those from
 * GetAnonymousUserRefs. The internal form is narrowed further into client or conference views.
 */
using System.Security.Cryptography;
using System.Text;

using TelnoVik.Talk.Actors.Entities;
using TelnoVik.Talk.Chat.Api.Models;
using TelnoVik.Talk.Chat.Entities;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Rooms.Online;

namespace TelnoVik.Talk.Chat.Api.Extensions;

public static class TalkChatChannelExtensions
{
    public static ChatChannel ToChatChannel(this TalkCreateChatChannelRequest request, string domainId, string roomName, RoomOnlineMember[] anonymous, User[] users)
    {
        // A member without an anonymous id throws ArgumentException here, and ToDictionary throws
        // on a repeated anonymous id or user key.
        var anonymousInfo = anonymous.ToDictionary(a => a.User.AnonymousId ?? throw new ArgumentException(), a => a.User.AnonymousName);
        var usersInfo = users.ToDictionary(user => user.Key);

        // Artefacts stay null for a new channel; ChannelKey depends only on the participant set,
        // while ChannelId differs on every call.
        return new ChatChannel(
            Id: null,
            DomainId: domainId,
            RoomName: roomName,
            ChannelId: Guid.NewGuid().ToString(),
            ChannelKey: request.GetChannelKey(),
            Participants: request.Participants.ToParticipants(anonymousInfo, usersInfo),
            CreatedDate: DateTime.UtcNow,
            ClosedDate: null,
            RemovedDate: null,
            Artefacts: null!
        );
    }

    public static TalkInternalChatChannel ToTalkInternalChatChannel(
        this ChatChannel channel,
        Dictionary<string, TalkChatChannelUserRef> registredUserRefs,
        Dictionary<string, TalkChatChannelUserRef> anonymousUserRefs)
    {
        // Participants with no matching ref are dropped rather than failing, so the result can
        // list fewer people than the stored channel.
        var registredUsers = channel
            .Participants
            .Where(p => !p.IsAnonymous() && registredUserRefs.ContainsKey(p.UserId!))
            .Select(p =>
            {
                if (!registredUserRefs.TryGetValue(p.UserId!, out var registredUserRef))
                {
                    throw new ArgumentException();
                }

                return registredUserRef;
            });

        var anonymousUsers = channel
            .Participants
            .Where(p => p.IsAnonymous() && anonymousUserRefs.ContainsKey(p.AnonymousId!))
            .Select(p =>
            {
                if (!anonymousUserRefs.TryGetValue(p.AnonymousId!, out var anonymousUserRef))
                {
                    throw new ArgumentException();
                }

                return anonymousUserRef;
            });

        // Registered refs come first, then anonymous ones; Union also removes refs that compare
        // equal, and both queries run only here at ToArray.
        var channelParticipants = registredUsers.Union(anonymousUsers).ToArray();

        return new TalkInternalChatChannel(
            ChannelId: channel.ChannelId,
            RoomName: channel.RoomName,
            CreatedDate: channel.CreatedDate,
            ClosedDate: channel.ClosedDate,
            Participants: channelParticipants,
            Artefacts: channel.Artefacts);
    }

    /// <summary>
    /// The client view leaves out Artefacts.
    /// </summary>
    public static TalkChatChannel ToTalkChatChannel(this TalkInternalChatChannel channel)
    {
        return new TalkChatChannel(
            ChannelId: channel.ChannelId,
            RoomName: channel.RoomName,
            CreatedDate: channel.CreatedDate,
            ClosedDate: channel.ClosedDate,
            Participants: channel.Participants);
    }

    /// <summary>
    /// A channel without artefacts reports zero messages.
    /// </summary>
    public static TalkConferenceChatChannel ToTalkConferenceChatChannel(this TalkInternalChatChannel channel, TalkChatMessage? lastMessage)
    {
        return new TalkConferenceChatChannel(
            ChannelId: channel.ChannelId,
            Participants: channel.Participants,
            MessagesCount: channel.Artefacts?.MessagesCount ?? 0,
            LastMessage: lastMessage
        );
    }

    public static Dictionary<string, TalkChatChannelUserRef> GetAnonymousUserRefs(this ChatChannel channel, HashSet<string> onlineAnonymousIds)
    {
        // Participants without a UserId count as anonymous; a missing anonymous id throws, a
        // repeated one makes ToDictionary throw, and each ref is marked online when its id is in
        // onlineAnonymousIds.
        return channel
            .Participants
            .Where(p => p.UserId == null)
            .ToDictionary(
                a => a.AnonymousId ?? throw new ArgumentException(),
                a => TalkChatChannelUserRef.Anonymous(a.AnonymousName, a.AnonymousId!, onlineAnonymousIds.Contains(a.AnonymousId!)));
    }

    public static string[] GetRegistredUserIds(this ChatChannel channel)
    {
        // Ids are not deduplicated, so a user listed twice appears twice.
        return channel.Participants.Where(p => p.UserId is not null).Select(p => p.UserId!).ToArray();
    }

    public static bool HasAccess(this ChatChannel channel, Actor actor)
    {
        // Actors of any other type are denied, and a null id on either side never matches.
        return actor switch
        {
            AnonymousUserActor anon => channel.Participants.Any(p => p.AnonymousId is not null && p.AnonymousId == anon.Id),
            RegisteredUserActor registered => channel.Participants.Any(p => p.UserId is not null && p.UserId == registered.Id),
            _ => false
        };
    }

    private static string GetChannelKey(this TalkCreateChatChannelRequest request)
    {
        // Sorting makes the key independent of participant order: keys b and a both give the
        // string private_a_b before hashing.
        var participants = request.Participants.OrderBy(p => p.UserKey ?? p.AnonymousId);
        var sb = new StringBuilder("private");
        foreach (var p in participants)
            sb.Append($"_{p.UserKey ?? p.AnonymousId}");

        var hash = SHA256.HashData(Encoding.UTF8.GetBytes(sb.ToString()));
        // BitConverter yields dash-separated uppercase hex, so removing the dashes leaves 64
        // characters for the 32-byte SHA-256 digest.
        return BitConverter.ToString(hash).Replace("-", "");
    }
}
