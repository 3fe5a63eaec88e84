/*
 * Holds the Started flag returned by both the video editor start and cleanup calls.
 */
namespace TelnoVik.Talk.BroadcastingService.Client.Responses
{
    internal sealed record TryStartVideoEditorResponse(bool Started);
}
