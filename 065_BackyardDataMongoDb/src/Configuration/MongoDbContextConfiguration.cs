/*
 * Mutable per-context connection settings; here the client-settings callback can also be set, not
 * just read.
 */
using MongoDB.Driver;

namespace Backyard.Data.MongoDb.Configuration;

internal class MongoDbContextConfiguration<TDbContext> : IMongoDbContextConfiguration<TDbContext>
    where TDbContext : class, IMongoContext
{
    public MongoUrl? MongoConnectionUrl { get; set; }
    public Action<MongoClientSettings>? MongoClientSettingsConfigurator { get; set; }
}
