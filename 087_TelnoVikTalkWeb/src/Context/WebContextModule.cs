/*
 * Registers the web-layer services behind the execution context and declares dependence on the
 * user, domain, application, sign-in token, auth and metrics modules.
 */
using Backyard.Modules;

using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Auth;
using TelnoVik.Talk.Metrics;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Applications;
using TelnoVik.Talk.Platform.Users;
using TelnoVik.Talk.SignInTokens;

namespace TelnoVik.Talk.Web.Context;

[DependsOn(
    typeof(UsersModule),
    typeof(UserDomainsModule),
    typeof(DomainApplicationsModule),
    typeof(SignInTokensModule),
    typeof(AuthModule),
    typeof(MetricsModule)
)]
public class WebContextModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
        dependencies.AddSingleton<IInternalClientApiKeyResolver, InternalClientApiKeyResolver>();

        // Scoped lifetime gives one HttpExecutionContext per request, while the context accessor
        // and the key resolver are shared singletons.
        dependencies.AddScoped<IExecutionContext, HttpExecutionContext>();
    }
}
