/*
 * Registers DlpRequirementChecker as one shared IDlpRequirementChecker instance, inside a module
 * that depends on the user-domains module.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Dlp.Common.Services;
using TelnoVik.Talk.Platform.UserDomains;

namespace TelnoVik.Talk.Dlp.Common;

[DependsOn(typeof(UserDomainsModule))]
public class DlpCommonModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<IDlpRequirementChecker, DlpRequirementChecker>();
    }
}
