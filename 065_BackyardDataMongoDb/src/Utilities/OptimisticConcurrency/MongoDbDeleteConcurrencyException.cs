/*
 * Raised when a delete matches no document with the expected id and row version.
 */
namespace Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;

public class MongoDbDeleteConcurrencyException : MongoDbConcurrencyException
{
    public MongoDbDeleteConcurrencyException(string message) : base(message)
    {
    }
}
