/*
 * Base for room text messages; adds the message body.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public abstract class RoomMessageSentEventBase : RoomMessageEventBase
{
    public string Message { get; init; } = null!;
}
