/*
 * Registers audit settings and the writer, and adds a WriteEvent overload that takes the actor
 * from the ambient AuditContextScope rather than from the caller.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.AuditLog.Context;
using TelnoVik.Talk.AuditLog.Services;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.AuditLog.Extensions;

public static class AuditLogExtensions
{
    public static IServiceCollection AddAuditLogSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        // Settings are read from the section named by AuditLogSettings.SectionName.
        dependencies.AddOptions<AuditLogSettings>(configuration, AuditLogSettings.SectionName);
        // TryAdd leaves a writer registered earlier in place; as a singleton, the writer's one
        // MongoClient is shared by the whole process.
        dependencies.TryAddSingleton<IAuditLogWriter, AuditLogWriter>();
        return dependencies;
    }

    /// <summary>
    /// Writes the event as done by the actor of the current audit context.
    /// </summary>
    public static void WriteEvent(this IAuditLogWriter writer, WriteEventParams eventParams, ILogger logger) =>
        writer.WriteEvent(eventParams, logger, AuditContextScope.Current);
}
