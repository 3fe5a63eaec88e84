/*
 * Holds the Started flag read from the scenario agent start response.
 */
namespace TelnoVik.Talk.BroadcastingService.Client.Responses
{
    internal sealed record StartScenarioAgentResponse(bool Started);
}
