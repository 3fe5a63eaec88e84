/*
 * Raised when a replace matches no document; the item's local version is restored before it is
 * thrown.
 */
namespace Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;

public class MongoDbUpdateConcurrencyException : MongoDbConcurrencyException
{
    public MongoDbUpdateConcurrencyException(string message) : base(message)
    {
    }
}
