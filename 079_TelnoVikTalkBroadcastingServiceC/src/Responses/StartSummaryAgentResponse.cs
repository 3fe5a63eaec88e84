/*
 * Holds the Started flag read from the summary agent start response.
 */
namespace TelnoVik.Talk.BroadcastingService.Client.Responses
{
    internal sealed record StartSummaryAgentResponse(bool Started);
}
