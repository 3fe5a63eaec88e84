/*
 * Serializable link records for resources: a base with type, key and dates, and topic variants
 * adding creator, speech results and a chat-messages flag.
 */
using System.Text.Json.Serialization;

using TelnoVik.Talk.Users.Api.Models;

using TelnoVik.Talk.ConferencesHistory;
using TelnoVik.Talk.Search;
using TelnoVik.Talk.SpeechCore.Api;

namespace TelnoVik.Talk.Resources.Api;

/// <summary>
/// Registering these subtypes makes System.Text.Json include their extra properties when a value is
/// serialized through the base type.
/// </summary>
[JsonDerivedType(typeof(TalkConferenceLinkInfo))]
[JsonDerivedType(typeof(TalkTopicConferenceLinkInfo))]
[JsonDerivedType(typeof(TalkNoteLinkInfo))]
[JsonDerivedType(typeof(TalkWhiteboardLinkInfo))]
[JsonDerivedType(typeof(TalkTopicLinkInfo))]
[JsonDerivedType(typeof(TalkRecordingLinkInfo))]
public record TalkResourceLinkInfo
{
    public string? Title { get; init; }

    public required TalkResourceType Type { get; init; }
    public required string Key { get; init; }
    public required DateTime ModifiedDate { get; init; }
    /// <summary>
    /// Optional, unlike ModifiedDate.
    /// </summary>
    public DateTime? LinkedDate { get; init; }
}

public record TalkTopicConferenceLinkInfo : TalkConferenceLinkInfo
{
    /// <summary>
    /// Not required, so it may stay null.
    /// </summary>
    public IReadOnlyCollection<TalkConferenceSpeechCoreResult> SpeechCoreResults { get; init; }
    public bool HasChatMessages { get; init; } = false;
}

public record TalkTopicLinkInfo : TalkResourceLinkInfo
{
    public required TalkUser CreatedBy { get; init; }
}
