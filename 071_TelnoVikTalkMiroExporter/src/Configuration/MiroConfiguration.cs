/*
 * Holds the two Miro API addresses, one for boards and one for authorization.
 */
namespace TelnoVik.Talk.MiroExporter.Configuration;

public class MiroConfiguration
{
    public string ApiMiroBoardsUri { get; init; }
    public string ApiMiroAuthUri { get; init; }
}
