/*
 * Base for events tied to a conference. It appends ConferenceKey after the room log properties.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public abstract class DlpConferenceEventBase : DlpRoomEventBase
{
    public override (string Key, object? Value)[] LogProperties => [.. base.LogProperties, ("ConferenceKey", ConferenceKey)];

    public string ConferenceKey { get; set; } = null!;
}
