using Backyard.Data.MongoDb.Configuration;
using MongoDB.Driver;

namespace Backyard.Data.MongoDb;

internal class MongoClientFactory : IMongoClientFactory
{
    public IMongoClient Create(IMongoDbContextConfiguration configuration)
    {
        MongoClientSettings settings = MongoClientSettings.FromUrl(configuration.MongoConnectionUrl);
        // The optional hook runs after URL parsing, so it can override anything the URL set.
        configuration.MongoClientSettingsConfigurator?.Invoke(settings);
        return new MongoClient(settings);
    }
}
