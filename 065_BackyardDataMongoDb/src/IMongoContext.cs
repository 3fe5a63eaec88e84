/*
 * Exposes a database and typed collections; repositories get their collections through
 * GetCollection.
 */
using MongoDB.Driver;

namespace Backyard.Data.MongoDb;

public interface IMongoContext
{
    IMongoDatabase Database { get; }
    IMongoCollection<T> GetCollection<T>();
}
