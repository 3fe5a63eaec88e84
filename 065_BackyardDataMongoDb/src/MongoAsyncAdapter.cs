using MongoDB.Driver.Linq;

namespace Backyard.Data.MongoDb;

/// <summary>
/// Runs the async query extensions of Backyard.Data through the driver's LINQ provider.
/// </summary>
public class MongoAsyncAdapter : IDataAsyncAdapter
{
    public Task<List<T>> ToListAsync<T>(IQueryable<T> source, CancellationToken cancellationToken) =>
        MongoQueryable.ToListAsync(source, cancellationToken);

    /// <summary>
    /// The ! only silences the nullability warning; null still comes back when nothing matches.
    /// </summary>
    public Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> source, CancellationToken cancellationToken) =>
        MongoQueryable.FirstOrDefaultAsync(source, cancellationToken)!;

    public Task<bool> AnyAsync<T>(IQueryable<T> source, CancellationToken cancellationToken) =>
        MongoQueryable.AnyAsync(source, cancellationToken);

    public Task<int> CountAsync<T>(IQueryable<T> source, CancellationToken cancellationToken) =>
        MongoQueryable.CountAsync(source, cancellationToken);
}
