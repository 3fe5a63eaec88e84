using Backyard.Data;
using TelnoVik.Talk.MongoDb.Extensions.Entities;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Recordings.Domain;

/// <summary>
/// A recording of a conference; PublishVersion is the edited version shown to viewers, null for the original.
/// </summary>
public class ConferenceRecording : IHasPrimaryKey<string>, IDomainEntity, IRemovableEntity
{
    public string Id { get; set; } = string.Empty;
    public string DomainId { get; set; } = null!;
    public string Key { get; set; } = null!;
    public string RoomName { get; set; } = null!;
    public string Title { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public int? PublishVersion { get; set; }
    public UserInfo[] OnlineParticipants { get; set; } = [];
    public bool IsRemoved { get; set; }
}
