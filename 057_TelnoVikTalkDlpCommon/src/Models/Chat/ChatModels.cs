/*
 * Chat entity and user data types whose properties are tagged with ICAP header names.
 * ExtendedChatUser adds platform, IP address and session id to ChatUser and inherits ChatUser's
 * tagged properties. Chat events embed these types.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;

using Type = System.Type;

namespace TelnoVik.Talk.Dlp.Common.Models.Chat;

[HasIcapHeaders]
public class ChatEntity
{
    [IcapHeader("X-Chat-Entity-Id")]
    public required string EntityId { get; init; }

    [IcapHeader("X-Chat-Entity-Name")]
    public string? EntityName { get; init; }

    [IcapHeader("X-Chat-Entity-Type")]
    public required ChatEntityType EntityType { get; init; }

    [IcapHeader("X-Chat-Entity-Privacy")]
    public ChatEntityPrivacy? EntityPrivacy { get; init; }
}

[HasIcapHeaders]
public class ChatUser
{
    [IcapHeader("X-User-Id")]
    public required string UserId { get; init; }

    [IcapHeader("X-User-Email")]
    public required string Email { get; init; }

    [IcapHeader("X-User-Name")]
    public string? Name { get; init; }

    /// <summary>
    /// UserType is a non-nullable enum, so it holds the enum's zero value when it is not set.
    /// </summary>
    [IcapHeader("X-User-Type")]
    public ChatUserType UserType { get; init; }
}

/// <summary>
/// A reflection scan of this type's properties also sees the four header-tagged properties declared
/// on ChatUser.
/// </summary>
[HasIcapHeaders]
public class ExtendedChatUser : ChatUser
{
    [IcapHeader("X-App-Platform")]
    public string? Platform { get; init; }

    [IcapHeader("X-Ip-Address")]
    public string? IpAddress { get; init; }

    [IcapHeader("X-Session-Id")]
    public string? SessionId { get; init; }
}
