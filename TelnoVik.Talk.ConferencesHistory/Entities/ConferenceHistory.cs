using Backyard.Data;

namespace TelnoVik.Talk.ConferencesHistory.Entities;

/// <summary>
/// One conference held in a room; EndTime is null while it goes on.
/// </summary>
public record ConferenceHistory : IHasPrimaryKey<string>
{
    public string Id { get; init; } = string.Empty;
    public string DomainId { get; init; } = string.Empty;
    public string RoomName { get; init; } = string.Empty;
    public string Key { get; init; } = string.Empty;

    /// <summary>
    /// The meeting the conference was started for, if any.
    /// </summary>
    public string? MeetId { get; init; }

    public DateTime StartTime { get; init; }
    public DateTime? EndTime { get; init; }
}
