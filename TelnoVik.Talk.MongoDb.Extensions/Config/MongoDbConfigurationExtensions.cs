using Microsoft.Extensions.Configuration;

namespace TelnoVik.Talk.MongoDb.Extensions.Config;

public static class MongoDbConfigurationExtensions
{
    /// <summary>
    /// Reads the "MongoDb" section; a missing section gives empty connection strings.
    /// </summary>
    public static MongoDbConfiguration GetMongoDbConfiguration(this IConfiguration configuration) =>
        configuration.GetSection(MongoDbConfiguration.SectionName).Get<MongoDbConfiguration>() ?? new MongoDbConfiguration();
}
