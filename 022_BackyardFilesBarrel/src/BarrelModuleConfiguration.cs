using System.ComponentModel.DataAnnotations;
using Backyard.Extensions.Options;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Backyard.Files.Barrel;

public class BarrelModuleConfiguration
{
    public string SdEnvironmentName { get; set; }

    [Required]
    public string Host { get; set; } = "http://barrel.example";

    [ValidateEnumeratedItems]
    public IList<ContainerConfiguration> Containers { get; set; } = new List<ContainerConfiguration>();

    public TimeSpan? RequestTimeout { get; set; } = TimeSpan.FromSeconds(5);
}

[OptionsValidator]
internal partial class BarrelOptionsValidator : IValidateOptions<BarrelModuleConfiguration>
{
}

[ConfigureOptions(typeof(BarrelModuleConfiguration), ConfigureMethodName = "ConfigureBarrel", GetOptionsGenerationMode = GetOptionsGenerationMode.None)]
public static class ConfigurationExtensions
{
    [System.CodeDom.Compiler.GeneratedCode("Backyard.Extensions.Options", "3.0.0.0")]
    public static IServiceCollection ConfigureBarrel(this IServiceCollection services,
        Action<BarrelModuleConfiguration> configureOptions)
    {
        return services.Configure(configureOptions);
    }
}
