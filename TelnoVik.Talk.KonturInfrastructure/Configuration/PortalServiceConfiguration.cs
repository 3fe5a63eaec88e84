namespace TelnoVik.Talk.KonturInfrastructure.Configuration;

public class PortalServiceConfiguration
{
    public const string SectionName = "PortalService";

    public string PortalApiKey { get; init; }

    /// <summary>
    /// Base address of the portal auth service, e.g. http://127.0.0.1:5110/.
    /// </summary>
    public string AuthUrl { get; init; }

    public string PortalUserLogin { get; init; }
    public string PortalUserPassword { get; init; }
}
