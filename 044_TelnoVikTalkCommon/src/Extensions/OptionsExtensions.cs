using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace TelnoVik.Talk.Common.Extensions;

public static class OptionsExtensions
{
    /// <summary>
    /// Binds the section to T as options and registers the bound T itself as a singleton, for
    /// constructors that take the plain settings class.
    /// </summary>
    public static IServiceCollection AddOptions<T>(this IServiceCollection dependencies, IConfiguration configuration, string section) where T : class
    {
        dependencies.AddOptions<T>().Bind(configuration.GetSection(section));
        dependencies.AddSingleton(provider => provider.GetRequiredService<IOptions<T>>().Value);
        return dependencies;
    }

    /// <summary>
    /// As AddOptions, but data annotations on T are checked when the host starts.
    /// </summary>
    public static IServiceCollection AddOptionsWithValidateOnStart<T>(this IServiceCollection dependencies, IConfiguration configuration, string section) where T : class
    {
        dependencies.AddOptions<T>().Bind(configuration.GetSection(section)).ValidateDataAnnotations().ValidateOnStart();
        dependencies.AddSingleton(provider => provider.GetRequiredService<IOptions<T>>().Value);
        return dependencies;
    }
}
