namespace Backyard.Data.MongoDb.Configuration;

/// <summary>
/// The configuration of one context type; covariant so a derived context's configuration serves its base.
/// </summary>
public interface IMongoDbContextConfiguration<out TContext> : IMongoDbContextConfiguration
    where TContext : IMongoContext
{
}
