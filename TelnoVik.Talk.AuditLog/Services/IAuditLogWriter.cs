using Microsoft.Extensions.Logging;
using TelnoVik.Talk.AuditLog.Context;

namespace TelnoVik.Talk.AuditLog.Services;

public interface IAuditLogWriter
{
    /// <summary>
    /// Writes the event with exactly this actor; a null actor leaves the record without one.
    /// </summary>
    void WriteEvent(WriteEventParams eventParams, ILogger logger, AuditData? actorInfo);
}
