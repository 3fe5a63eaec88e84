/*
 * Base for room-scoped Vcs events. It adds a header-tagged room name and session hall, and appends
 * RoomName to the log properties.
 */
using TelnoVik.Talk.Dlp.Common.Attributes;

namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public abstract class DlpRoomEventBase : VcsDlpEventBase
{
    public override (string Key, object? Value)[] LogProperties => [.. base.LogProperties, ("RoomName", RoomName)];

    [IcapHeader("X-Room-Name")]
    public string? RoomName { get; init; }

    [IcapHeader("X-Session-Hall-Name")]
    public string? SessionHall { get; init; }
}
