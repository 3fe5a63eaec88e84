using Backyard.Data.MongoDb;
using Backyard.Data.MongoDb.Configuration;

namespace TelnoVik.Talk.MongoDb.Extensions;

/// <summary>
/// A marker context for the bulk-written collections; its configuration type parameter selects its
/// own client settings for the repositories.
/// </summary>
public class HeavyLoadMongoContext(IMongoClientFactory clientFactory,
                                   IMongoDbContextConfiguration<HeavyLoadMongoContext> configuration)
    : MongoContext(clientFactory, configuration)
{
}
