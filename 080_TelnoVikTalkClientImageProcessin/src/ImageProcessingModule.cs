/*
 * Registers ImageProcessingClient as the singleton IImageProcessingClient, in a module marked as
 * depending on TalkClientCommonModule.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using Talk.Platform.Client.Common;

namespace TelnoVik.Talk.Client.ImageProcessing;

[DependsOn(typeof(TalkClientCommonModule))]
public class ImageProcessingModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<IImageProcessingClient, ImageProcessingClient>();
    }
}
