/*
 * Host name bound from the RegistryAppHost configuration section.
 */
namespace TelnoVik.Talk.Platform.UserDomains.Services;

public class RegistryAppHostSettings
{
    public const string SectionName = "RegistryAppHost";

    public string Host { get; set; }
}
