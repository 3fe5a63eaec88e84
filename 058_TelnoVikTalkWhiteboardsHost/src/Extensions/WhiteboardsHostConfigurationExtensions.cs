/*
 * Registers the settings the whiteboards host reads from configuration, using one fluent chain
 * over the service collection. Each Add…Settings call covers one area of the host, such as
 * telemetry, caching, the event bus, websockets, permissions, billing or email. Each call takes
 * the collection the previous call returned. Several calls also get the host environment or its
 * application name. AddDomainCacheSettings gets a fixed 5d argument as well.
 */
using TelnoVik.Talk.AuditLog.Extensions;
using TelnoVik.Talk.DistributedCache.Extensions;
using TelnoVik.Talk.Email.Extensions;
using TelnoVik.Talk.EventBus.Client.Extensions;
using TelnoVik.Talk.Kiosk.Extensions;
using TelnoVik.Talk.Metrics.Extensions;
using TelnoVik.Talk.Normativ.Api.Client.Extensions;
using TelnoVik.Talk.Ntp.Extensions;
using TelnoVik.Talk.Permissions.Extensions;
using TelnoVik.Talk.Platform.Billing.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Applications.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.TelemetryMetrics.Extensions;
using TelnoVik.Talk.UserRoles.WebService.Client.Extensions;
using TelnoVik.Talk.Web.Context.Extensions;
using TelnoVik.Talk.WebSockets.Extensions;
using TelnoVik.Talk.Whiteboards.Common.Extensions;
using TelnoVik.Talk.Whiteboards.Server.Extensions;

namespace TelnoVik.Talk.Whiteboards.Host.Extensions;

internal static class WhiteboardsHostConfigurationExtensions
{
    /// <summary>
    /// hostEnvironment is passed whole to the Graphite telemetry and cache calls, and only its
    /// ApplicationName to the user roles client and event bus calls; the other calls get only the
    /// configuration.
    /// </summary>
    public static IServiceCollection AddTalkWhiteboardsHostConfiguration(this IServiceCollection dependencies,
                                                                         IConfiguration configuration,
                                                                         IHostEnvironment hostEnvironment)
    {
        // The method returns what the last call, AddEmailSettings, returns, so the caller can keep
        // chaining registrations on it.
        return dependencies
               .AddGraphiteTelemetrySettings(configuration, hostEnvironment)
               .AddTelemetrySettings(configuration)
               .AddUserRolesWebServiceClientSettings(configuration, hostEnvironment.ApplicationName)
               .AddMetricsSettings(configuration)
               .AddCacheConfiguration(configuration, hostEnvironment)
               .AddEventBusSettings(configuration, hostEnvironment.ApplicationName)
               .AddTalkInternalServiceSettings(configuration)
               .AddRootApiKeySettings(configuration)
               .AddWhiteboardSettings(configuration)
               .AddWhiteboardHostSettings(configuration)
               .AddWebSocketsSettings(configuration)
               .AddPermissionSettings(configuration)
               .AddAuditLogSettings(configuration)
               .AddDomainCacheSettings(configuration, 5d)
               .AddRegistryAppHostSettings(configuration)
               .AddBillingSettings(configuration)
               .AddDomainApplicationSettings(configuration)
               .AddUsersSettings(configuration)
               .AddNormativApiClientSettings(configuration)
               .AddNtpSettings(configuration)
               .AddKioskSettings(configuration)
               .AddEmailSettings(configuration);
    }
}
