/*
 * Defines the channel record with its participants and a user reference that adds an online flag.
 * TalkChatChannelUserRef is built through its two static factories, which fill the inherited
 * reference fields and IsOnline in one object initializer.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Chat.Api.Models;

[PublicAPI]
public record TalkChatChannel(
    string ChannelId,
    string RoomName,
    DateTime CreatedDate,
    DateTime? ClosedDate,
    TalkChatChannelUserRef?[] Participants
);

/// <summary>
/// A participant is named either by UserKey or by AnonymousId; TalkCreateChatChannelRequest rejects
/// entries with both or neither.
/// </summary>
public record TalkChatChannelParticipant(
    string? UserKey,
    string? AnonymousId
);

public class TalkChatChannelUserRef : TalkUserRef
{
    public bool IsOnline { get; set; }

    /// <summary>
    /// Declared with new, so it hides any inherited static Anonymous and returns this derived type
    /// with IsOnline set, defaulting to false.
    /// </summary>
    [PublicAPI]
    public static new TalkChatChannelUserRef Anonymous(string anonymousName, string? anonymousId = null, bool isOnline = false) =>
        new TalkChatChannelUserRef
        {
            AnonymousName = anonymousName,
            AnonymousId   = anonymousId,
            IsOnline      = isOnline,
        };

    /// <summary>
    /// Wraps a registered TalkUser in UserInfo; IsOnline is false unless passed.
    /// </summary>
    [PublicAPI]
    public static new TalkChatChannelUserRef User(TalkUser user, bool isOnline = false) =>
        new TalkChatChannelUserRef
        {
            UserInfo = user,
            IsOnline = isOnline,
        };

    public TalkChatChannelUserRef()
    {
    }
}
