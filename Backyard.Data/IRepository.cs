/*
 * Storage operations for one entity type. GetAll returns a query to compose further and run, for
 * example with the QueryableAsyncExtensions methods. Writes take items, and bulk delete can also
 * take a filter expression.
 */
using System.Linq.Expressions;

namespace Backyard.Data;

public interface IRepository<T> where T : class
{
    IQueryable<T> GetAll();

    Task AddAsync(T item, CancellationToken cancellationToken = default);

    Task AddAllAsync(IEnumerable<T> entities, CancellationToken cancellationToken = default);

    Task UpdateAsync(T item, CancellationToken cancellationToken = default);

    Task DeleteAsync(T item, CancellationToken cancellationToken = default);

    Task DeleteAllAsync(IEnumerable<T> items, CancellationToken cancellationToken = default);

    Task DeleteAllAsync(Expression<Func<T, bool>> filter, CancellationToken cancellationToken = default);
}
