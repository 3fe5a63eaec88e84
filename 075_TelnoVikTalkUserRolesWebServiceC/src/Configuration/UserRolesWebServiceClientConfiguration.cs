/*
 * Holds the client settings: service address, timeout, throttling limits, API key and client id.
 * Every property but ApiKey may stay null; ApiKey starts empty.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.UserRoles.WebService.Client.Configuration;

[AllowMutable]
public class UserRolesWebServiceClientConfiguration
{
    public Uri? Url { get; set; }

    public int? TimeoutInMs { get; set; }

    public int? ThrottlingCapacityPerCore { get; set; }

    public int? ThrottlingQueueSize { get; set; }

    public int? ThrottlingDeadlineMs { get; set; }

    public string ApiKey { get; set; } = string.Empty;

    public string? ClientId { get; set; }
}
