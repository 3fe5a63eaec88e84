/*
 * Base exception for version conflicts, so callers can catch update and delete conflicts together.
 */
namespace Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;

public class MongoDbConcurrencyException : Exception
{
    public MongoDbConcurrencyException(string message) : base(message)
    {
    }
}
