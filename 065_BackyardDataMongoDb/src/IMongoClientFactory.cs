/*
 * Builds a MongoDB client from a context's URL and its settings callback.
 */
using Backyard.Data.MongoDb.Configuration;
using MongoDB.Driver;

namespace Backyard.Data.MongoDb;

public interface IMongoClientFactory
{
    IMongoClient Create(IMongoDbContextConfiguration configuration);
}
