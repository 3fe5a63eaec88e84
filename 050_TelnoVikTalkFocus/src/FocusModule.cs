/*
 * Registers the Focus client as one shared service in the module's dependency container.
 */
using System;
using Backyard.Modules;
using JetBrains.Annotations;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Common.Configuration;

namespace TelnoVik.Talk.Focus;

[UsedImplicitly]
public class FocusModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // The factory runs once on first use and returns whatever RegisterOptOnPremSingleton
        // builds from both client types and an empty string array.
        dependencies.AddSingleton(
            sp => sp.RegisterOptOnPremSingleton<Client.IFocusClient, Client.FocusClient, Client.NotImplementedFocusClient>(Array.Empty<string>())
        );
    }
}
