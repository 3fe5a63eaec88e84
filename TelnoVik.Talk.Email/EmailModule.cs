/*
 * Registers SmtpEmailSender as the one shared IEmailSender, and the system clock it uses for
 * resend limits unless a TimeProvider is already registered.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using TelnoVik.Talk.Email.Abstractions;

namespace TelnoVik.Talk.Email;

public class EmailModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryAddSingleton(TimeProvider.System);
        dependencies.AddSingleton<IEmailSender, SmtpEmailSender>();
    }
}
