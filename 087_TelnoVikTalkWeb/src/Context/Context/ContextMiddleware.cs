/*
 * Wraps each HTTP request in an audit scope and a top-level log scope built from the current
 * execution context. InvokeAsync first builds a ContextSummary, which reads the domain id and
 * request info once and derives from them both a list of log properties and an AuditData record.
 * It then opens both scopes and only afterwards calls the next middleware, so the scopes stay open
 * until the rest of the pipeline has finished. Any exception while gathering context is logged and
 * replaced by an empty summary, and the request still proceeds. Route values whose keys are in
 * SensitiveRouteValues are masked before they become log properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.AuditLog.Context;
using TelnoVik.Talk.Common.Extensions;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Exception;

namespace TelnoVik.Talk.Web.Context.Context
{
    [UsedImplicitly]
    public class ContextMiddleware
    {
        public ContextMiddleware(RequestDelegate next)
        {
            _next = next;
        }

        /// <summary>
        /// Only the next delegate comes through the constructor; the execution context and logger
        /// are taken per call as InvokeAsync parameters, which ASP.NET Core resolves for each
        /// request.
        /// </summary>
        public async Task InvokeAsync(HttpContext httpContext, IExecutionContext executionContext, ILogger<ContextMiddleware> logger)
        {
            // 🧩 Summary для построения audit-контекста
            var contextSummary = await GetContextSummaryAsync(httpContext, executionContext, logger);

            // 🧠 Контекст логов
            using var auditContextScope = AuditContextScope.Create(contextSummary.AuditData);
            // Both using declarations are disposed in reverse order when the method returns, which
            // is only after _next has completed.
            using var topLevelContextScope = LogTopLevelContextScope.Create(contextSummary.Properties);

            await _next(httpContext);
        }

        // 🧠 Обогащение контекста (доменом и буфером информации для логов)
        private static async Task<ContextSummary> GetContextSummaryAsync(HttpContext httpContext,
                                                                         IExecutionContext executionContext,
                                                                         ILogger<ContextMiddleware> logger)
        {
            // A failure in either lookup or while building the properties or audit data falls
            // through to the catch, so missing context does not stop the request.
            try
            {
                // domainId — может быть пустым
                var domainId = await executionContext.GetCurrentDomainId();

                // requestInfo — фиксированная информация о запросе
                var requestInfo = await executionContext.GetRequestInfo();

                // Properties is evaluated before the awaited audit data, and both use the same
                // domainId and requestInfo, so the log and audit entries describe the same caller.
                return new ContextSummary
                {
                    // 📦 Контекст
                    Properties = GetProperties(domainId, httpContext, requestInfo),
                    // 🕵️ Информация для аудита
                    AuditData = await BuildAuditDataAsync(domainId, executionContext, requestInfo)
                };
            }
            catch (System.Exception ex)
            {
                logger.LogError(ex, "Ошибка получения переменных контекста - {errorMessage}", ex.Message);
            }

            // Reached only after an exception: an empty property list and an AuditData with
            // default fields, as ContextSummary initializes them.
            return new ContextSummary();
        }

        // 🔍 Сборка аудит-информации
        [ItemNotNull]
        private static async Task<AuditData> BuildAuditDataAsync(string? domainId,
                                                                 IExecutionContext executionContext,
                                                                 RequestInfo? requestInfo)
        {
            // The user Key goes to ActorId and the Id to ActorSid; all four stay null when no
            // branch below matches, including when requestInfo is null.
            var actorId = default(string); // Key
            var actorSid = default(string); // Id
            var actorType = default(string);
            var email = default(string);

            if (requestInfo is not null)
            {
                // The branches are exclusive and tested in the order User, Anonymous, Application,
                // so a request flagged as more than one kind takes the first match.
                if (requestInfo.IsUser)
                {
                    actorId = requestInfo.User.Key;
                    actorSid = requestInfo.User.Id;
                    actorType = "User";
                    email = requestInfo.User.Email;
                }
                else if (requestInfo.IsAnonymous)
                {
                    actorId = requestInfo.AnonymousId;
                    actorType = "Anonymous";
                }
                else if (requestInfo.IsApplication)
                {
                    actorId = requestInfo.Application.Key;
                    actorType = "Application";
                }
            }

            // Tested after and outside the chain above, so a guest overwrites any values set there
            // and supplies its own actor type through GetActorType; for a null requestInfo the
            // comparison is false.
            if (requestInfo?.IsGuest == true)
            {
                actorId = requestInfo.Guest.Key;
                actorSid = requestInfo.Guest.Id;
                actorType = requestInfo.Guest.GetActorType();
                email = requestInfo.Guest.Email;
            }
            
            var signInToken = await executionContext.GetUserSession();
            // SessionIdHash prefers the hash of the user session key and falls back to the hash of
            // the application token when there is no session.
            return new AuditData
            {
                DomainId = domainId,
                DeviceId = executionContext.GetDeviceId(),
                ClientIp = executionContext.GetClientIp(),
                ActorId = actorId,
                ActorSid = actorSid,
                ActorType = actorType,
                Email = email,
                SessionIdHash = signInToken?.Key.ToHashString() ?? requestInfo?.Application?.Token.ToHashString()
            };
        }

        // 📦 Обогащение лога контекстом
        private static List<(string Key, object? Value)> GetProperties(string? domainId,
                                                                       HttpContext httpContext,
                                                                       RequestInfo? requestInfo)
        {
            // Base properties added on every successful call; domainId may be null when no domain
            // is resolved.
            var properties = new List<(string Key, object? Value)>
            {
                ("entryType", "web"),
                ("productVersion", ProductBackendVersion.Value),
                ("domainId", domainId),
                ("requestHost", httpContext.Request.Host.Value),
                ("requestMethod", httpContext.Request.Method),
                ("clientIp", httpContext.GetClientIp()),
            };

            // The order differs from BuildAuditDataAsync: Application is tested before Anonymous
            // here, guests add nothing, and a null requestInfo matches no case. Logs also use the
            // user Id as actorId, whereas the audit ActorId is the user Key.
            switch (requestInfo)
            {
                case {IsUser: true}:
                    properties.Add(("actorType", "user"));
                    properties.Add(("actorId", requestInfo.User.Id));
                    properties.Add(("userId", requestInfo.User.Id));
                    properties.Add(("userKey", requestInfo.User.Key));
                    properties.Add(("userLogin", requestInfo.User.Login));
                    break;
                case {IsApplication: true}:
                    properties.Add(("actorType", "application"));
                    properties.Add(("actorId", requestInfo.Application.Id));
                    properties.Add(("applicationId", requestInfo.Application.Id));
                    break;
                case {IsAnonymous: true}:
                    properties.Add(("actorType", "anonymous"));
                    properties.Add(("actorId", requestInfo.AnonymousId));
                    properties.Add(("anonymousId", requestInfo.AnonymousId));
                    properties.Add(("anonymousName", requestInfo.AnonymousName));
                    break;
            }

            // 👉 Добавляем маршрутные параметры (чувствительные значения скрываются).
            properties.AddRange
            (
                from rv in httpContext.Request.RouteValues
                select (rv.Key, SanitizeSensitiveRouteValue(rv.Key, rv.Value))
            );

            return properties;
        }

        // 🗑️ Скрываем значения чувствительных маршрутных параметров.
        private static object? SanitizeSensitiveRouteValue(string routeKey, object? routeValue)
        {
            // The lookup is case-sensitive because the set uses the default string comparer; for
            // example, a route value under fileId is logged as the fixed placeholder, while one
            // under FileId passes through unchanged.
            return !SensitiveRouteValues.Contains(routeKey) ? routeValue : "<удалено>";
        }

        private readonly RequestDelegate _next;
        /// <summary>
        /// Route keys whose values are replaced in the log properties; adding a key here hides that
        /// route parameter.
        /// </summary>
        private static readonly HashSet<string> SensitiveRouteValues =
            [
                "recordingKey",
                "fileId",
            ];
    }

    public static class ContextMiddlewareExtensions
    {
        /// <summary>
        /// The position of this call in the pipeline decides which later middleware and endpoints
        /// run inside the scopes; it returns app so calls can be chained.
        /// </summary>
        public static IApplicationBuilder UseContextMiddleware(this IApplicationBuilder app)
        {
            app.UseMiddleware<ContextMiddleware>();
            return app;
        }
    }

    // 🧩 Контракт для middleware: контекст продукта + аудит
    internal class ContextSummary
    {
        /// <summary>
        /// These defaults give the failure path usable values: no log properties and an AuditData
        /// whose fields are unset.
        /// </summary>
        public List<(string Key, object? Value)> Properties { get; init; } = [];

        public AuditData AuditData { get; init; } = new();
    }
}
