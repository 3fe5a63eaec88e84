using System.CodeDom.Compiler;
using Backyard.Extensions.Options;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Data.MongoDb;

[ConfigureOptions(typeof(MongoDbModuleConfiguration), ConfigureMethodName = nameof(ConfigureMongoDb), GetOptionsGenerationMode = GetOptionsGenerationMode.None)]
public static class ConfigurationExtensions
{
    [GeneratedCode("Backyard.Extensions.Options", "3.0.0.0")]
    public static IServiceCollection ConfigureMongoDb(this IServiceCollection services, Action<MongoDbModuleConfiguration> configureOptions) =>
        services.Configure(configureOptions);

    [GeneratedCode("Backyard.Extensions.Options", "3.0.0.0")]
    public static IServiceCollection ConfigureMongoDb(this IServiceCollection services, IConfiguration configuration) =>
        services.Configure<MongoDbModuleConfiguration>(configuration);
}
