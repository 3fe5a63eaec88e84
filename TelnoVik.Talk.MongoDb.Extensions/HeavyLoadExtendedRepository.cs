using Backyard.Data;
using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

namespace TelnoVik.Talk.MongoDb.Extensions;

/// <summary>
/// The extended repository on the heavy-load context.
/// </summary>
public class HeavyLoadExtendedRepository<T>(IMongoClientFactory clientFactory, IMongoDbContextConfiguration<HeavyLoadMongoContext> configuration)
    : ExtendedRepository<T>(clientFactory, configuration)
    where T : class, IHasPrimaryKey<string>
{
}
