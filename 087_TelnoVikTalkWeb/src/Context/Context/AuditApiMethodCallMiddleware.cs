/*
 * Writes an audit event for each request made by an application caller, after the rest of the
 * pipeline has handled the request. Other callers produce no event. The event carries the current
 * domain id, the HTTP method and the request path.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.AuditLog.Extensions;
using TelnoVik.Talk.AuditLog.Services;

namespace TelnoVik.Talk.Web.Context.Context;

public class AuditApiMethodCallMiddleware
{
    public AuditApiMethodCallMiddleware(RequestDelegate next, IAuditLogWriter auditLogWriter, ILogger<AuditApiMethodCallMiddleware> logger)
    {
        this.next = next;
        this.auditLogWriter = auditLogWriter;
        this.logger = logger;
    }

    /// <summary>
    /// The middleware instance is built once. A scoped IExecutionContext must therefore arrive as
    /// an Invoke parameter, which ASP.NET Core resolves from the request scope.
    /// </summary>
    public async Task Invoke(HttpContext context, IExecutionContext exContext)
    {
        // The downstream pipeline runs first. If the handler throws, the exception propagates and
        // no audit event is written.
        await next.Invoke(context);
        var requestInfo = await exContext.GetRequestInfo();
        if (!requestInfo.IsApplication)
        {
            return;
        }

        var domainId = await exContext.GetCurrentDomainId();
        // A null method becomes an empty string, and the path is formatted through interpolation.
        var ev = new WriteEventParams(AuditLogEventType.TalkApiMethodCalled, domainId)
                 {
                     UserDataEvent = new Dictionary<string, object>
                                     {
                                         {"ApiMethod", context.Request.Method ?? ""},
                                         {"ApiUrl", $"{context.Request.Path}"}
                                     }
                 };
        auditLogWriter.WriteEvent(ev, logger);
    }

    private RequestDelegate next;
    private IAuditLogWriter auditLogWriter;
    private ILogger<AuditApiMethodCallMiddleware> logger;
}
