using Backyard.Data;

namespace TelnoVik.Talk.Chat.Entities;

/// <summary>
/// A chat of a room: ChannelId is the public id, ChannelKey is the same for the same participants.
/// </summary>
public record ChatChannel(
    string? Id,
    string DomainId,
    string RoomName,
    string ChannelId,
    string ChannelKey,
    ChatChannelParticipant[] Participants,
    DateTime CreatedDate,
    DateTime? ClosedDate,
    DateTime? RemovedDate,
    ChatChannelArtefacts Artefacts) : IHasPrimaryKey<string>
{
    string IHasPrimaryKey<string>.Id => Id!;
}

/// <summary>
/// A registered participant has a UserId; a guest only an AnonymousId and name.
/// </summary>
public record ChatChannelParticipant(string? UserId, string? AnonymousId, string AnonymousName)
{
    public bool IsAnonymous() => UserId == null;
}

public class ChatChannelArtefacts
{
    public int MessagesCount { get; set; }
}
