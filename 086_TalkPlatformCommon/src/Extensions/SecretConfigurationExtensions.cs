using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.Common.Extensions;

namespace Talk.Platform.Common.Extensions;

public static class SecretConfigurationExtensions
{
    /// <summary>
    /// Binds SecretConfiguration, whose key EncryptionService uses, from the "Secret" configuration section.
    /// </summary>
    public static IServiceCollection AddSecretSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        return dependencies.AddOptions<SecretConfiguration>(configuration, "Secret");
    }
}
