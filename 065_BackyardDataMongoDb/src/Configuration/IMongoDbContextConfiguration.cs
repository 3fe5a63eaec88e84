/*
 * Holds the MongoDB connection URL and an optional callback that adjusts client settings.
 */
using MongoDB.Driver;

namespace Backyard.Data.MongoDb.Configuration;

public interface IMongoDbContextConfiguration
{
    MongoUrl? MongoConnectionUrl { get; set; }
    Action<MongoClientSettings>? MongoClientSettingsConfigurator { get; }
}
