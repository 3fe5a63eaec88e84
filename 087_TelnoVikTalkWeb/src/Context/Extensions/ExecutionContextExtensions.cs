/*
 * Identifies the caller of the current request from the execution context's request info, either
 * as a full Actor or as an ActorRef. It also rejects callers that may no longer act.
 * EnsureRequestInfo holds those checks: EnsureActorRef always applies them, while EnsureActor
 * applies them only when checkAccess is true. Both builders test caller kinds in the same order:
 * user, application, internal client, anonymous id, then plain anonymous.
 */
using System.Net;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Actors.Entities;
using Talk.Platform.Common.Actors;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.SignInTokens;

namespace TelnoVik.Talk.Web.Context.Extensions;

public static class ExecutionContextExtensions
{
    /// <summary>
    /// The current domain is fetched before any caller check. With checkAccess false, a removed or
    /// disabled user still gets an actor.
    /// </summary>
    public static async Task<Actor> EnsureActor(this IExecutionContext context, bool checkAccess = false)
    {
        var domain = await context.EnsureCurrentDomain(true);
        var requestInfo = checkAccess ? await context.EnsureRequestInfo() : await context.GetRequestInfo();
        if (requestInfo.IsUser)
        {
            var userSession = await context.GetUserSession();
            return new RegisteredUserActor(domain, requestInfo.User, userSession);
        }

        if (requestInfo.IsApplication)
        {
            return new ApplicationActor(domain, requestInfo.Application);
        }

        if (requestInfo.IsInternalClient)
        {
            return new InternalClientActor(domain, requestInfo.InternalClientType.ToString());
        }

        // A caller with an anonymous id gets an actor tied to its session. Without an id, a bare
        // AnonymousActor for the domain is returned.
        if (requestInfo.AnonymousId != null)
        {
            var userSession = await context.GetUserSession();
            return new AnonymousUserActor(domain, requestInfo.AnonymousId, requestInfo.AnonymousName, userSession);
        }

        return new AnonymousActor(domain);
    }

    public static async Task<ActorRef> EnsureActorRef(this IExecutionContext context)
    {
        var domainId = await context.EnsureCurrentDomainId();
        var requestInfo = await context.EnsureRequestInfo();
        if (requestInfo.IsUser)
            return new ActorRef(domainId, ActorType.RegUser, requestInfo.User.Id);
        if (requestInfo.IsApplication)
            return new ActorRef(domainId, ActorType.Application, requestInfo.Application.Id);
        if (requestInfo.IsInternalClient)
            return new ActorRef(domainId, ActorType.InternalClient, requestInfo.InternalClientType.ToString());
        if (requestInfo.AnonymousId != null)
            return new ActorRef(domainId, ActorType.AnonymousUser, requestInfo.AnonymousId);
        // Plain anonymous callers carry an empty string as their id.
        return new ActorRef(domainId, ActorType.Anonymous, "");
    }

    /// <summary>
    /// Users are refused if removed, then if disabled. Applications throw
    /// UnauthenticatedAccessException when removed, but ForbiddenAccessException when expired or
    /// restricted for the client IP. Internal clients and anonymous callers pass unchecked, and the
    /// request info is returned as is.
    /// </summary>
    public static async Task<RequestInfo> EnsureRequestInfo(this IExecutionContext context)
    {
        var requestInfo = await context.GetRequestInfo();
        if (requestInfo.IsUser)
        {
            if (requestInfo.User.Removed)
            {
                throw new ForbiddenAccessException("Пользователь удалён", LogLevel.Warning, "Попытка доступа удалённым пользователем {userId}", requestInfo.User.Id);
            }

            if (requestInfo.User.Disabled)
            {
                throw new ForbiddenAccessException("Пользователь отключен", LogLevel.Warning, "Попытка доступа отключенным пользователем {userId}", requestInfo.User.Id);
            }
        }
        else if (requestInfo.IsApplication)
        {
            if (requestInfo.Application.IsRemoved)
            {
                throw new UnauthenticatedAccessException("Ключ приложения удалён", LogLevel.Warning, "Попытка доступа удалённым ключом приложения {applicationId}", requestInfo.Application.Id);
            }

            if (requestInfo.Application.IsExpired())
            {
                throw new ForbiddenAccessException("Ключ приложения устарел", LogLevel.Warning, "Попытка доступа устаревшим ключом приложения {applicationId}", requestInfo.Application.Id);
            }

            // IPAddress.Parse throws if the client IP text is null or not a valid address, so such
            // requests fail here instead of being checked.
            if (requestInfo.Application.IsRestricted(IPAddress.Parse(context.GetClientIp())))
            {
                throw new ForbiddenAccessException("Ключ недоступен для IP-адреса", LogLevel.Warning, "Попытка доступа ключом {applicationId} с заблокированного IP-адреса", requestInfo.Application.Id);
            }
        }

        return requestInfo;
    }
}
