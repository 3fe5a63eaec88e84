/*
 * Base for room file events; it adds the file description to message data.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public abstract class FileSentEventBase : RoomMessageEventBase
{
    public DlpFileData File { get; init; } = null!;
}
