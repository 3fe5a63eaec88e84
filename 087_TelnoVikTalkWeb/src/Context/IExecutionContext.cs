/*
 * Declares per-request accessors for domain, user, session and client details; ContextMiddleware
 * uses five of them. Every Ensure method returns a non-nullable type, and every Get method returns
 * a nullable one except GetDeviceId and GetCurrentRequestHost.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.SignInTokens;

namespace TelnoVik.Talk.Web.Context
{
    public interface IExecutionContext
    {
        Task<string> EnsureCurrentDomainId();
        Task<string?> GetCurrentDomainId();
        Task<UserDomain?> GetCurrentDomain(bool enrich, bool includeRemoved = true);
        Task<UserDomain> EnsureCurrentDomain(bool enrich);
        Task<User> EnsureUserProfile();
        Task<User> EnsureUserOrGuestProfile();
        Task<User?> GetUserProfile();
        Task<string> EnsureCurrentDomainPublicAddress();
        Task<SignInToken?> GetUserSession();
        Task<UserInfo?> GetUserInfo();
        Task<RequestInfo?> GetRequestInfo();
        string? GetClientIp();
        string GetDeviceId();
        string GetCurrentRequestHost();
        bool HasApplicationToken();
        string? GetAppPlatform();
    }
}
