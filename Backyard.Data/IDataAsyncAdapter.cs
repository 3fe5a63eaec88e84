namespace Backyard.Data;

/// <summary>
/// Runs a query of the data provider asynchronously; registered with AddDataAsyncAdapter.
/// </summary>
public interface IDataAsyncAdapter
{
    Task<List<T>> ToListAsync<T>(IQueryable<T> source, CancellationToken cancellationToken);

    Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> source, CancellationToken cancellationToken);

    Task<bool> AnyAsync<T>(IQueryable<T> source, CancellationToken cancellationToken);

    Task<int> CountAsync<T>(IQueryable<T> source, CancellationToken cancellationToken);
}
