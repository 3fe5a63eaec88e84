/*
 * Hooks the image-processing settings into dependency injection by passing the configuration and
 * the "ImageProcessing" key to the shared AddOptions helper, and returns the same collection for
 * chaining.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Client.ImageProcessing.Configuration;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.Client.ImageProcessing.Extensions;

public static class ImageProcessingServiceConfigurationExtensions
{
    public static IServiceCollection AddImageProcessingServiceSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<ImageProcessingServiceConfiguration>(configuration, "ImageProcessing");
        return dependencies;
    }
}
