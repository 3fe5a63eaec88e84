/*
 * Wraps a MongoDB queryable so that synchronous enumeration goes through the retry pipeline, while
 * expression, provider and cursor calls pass straight to the wrapped query.
 */
using System.Collections;
using System.Linq.Expressions;
using MongoDB.Driver;
using MongoDB.Driver.Linq;

#pragma warning disable CA2008

namespace Backyard.Data.MongoDb.Utilities;

/// <inheritdoc />
internal class MongoQueryableDecorator<T>(IQueryable<T> wrapped) : IAsyncCursorSource<T>, IQueryable<T>
{
	public IEnumerator<T> GetEnumerator()
	{
		// Only the GetEnumerator call runs inside the retry pipeline; later MoveNext calls do not.
		return wrapped.RunWithRetry(q => q.GetEnumerator());
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public Expression Expression => wrapped.Expression;

	public Type ElementType => wrapped.ElementType;

	/// <summary>
	/// LINQ operators chained onto this object build their queries through the wrapped provider, so
	/// the result is no longer wrapped.
	/// </summary>
	public IQueryProvider Provider => wrapped.Provider;

	public IAsyncCursor<T> ToCursor(CancellationToken ct)
	{
		return wrapped.ToCursor(ct);
	}

	public Task<IAsyncCursor<T>> ToCursorAsync(CancellationToken ct)
	{
		return wrapped.ToCursorAsync(ct);
	}
}
