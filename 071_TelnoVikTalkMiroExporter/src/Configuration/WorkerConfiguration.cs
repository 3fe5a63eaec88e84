/*
 * Holds the worker's name, the default Talk API base address and the Talk internal API key.
 */
namespace TelnoVik.Talk.MiroExporter.Configuration;

public class WorkerConfiguration
{
    public string Name { get; set; }
    public string TalkApiBaseUri { get; set; }

    public string TalkInternalApiKey { get; set; }
}
