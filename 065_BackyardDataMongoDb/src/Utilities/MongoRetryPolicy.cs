/*
 * Builds one shared Polly pipeline that retries a failed operation once, 100 ms later, when it
 * throws MongoConnectionException; the extension methods run async collection calls and sync
 * queryable calls through it.
 */
using MongoDB.Driver;
using Polly;
using Polly.Retry;

namespace Backyard.Data.MongoDb.Utilities;

internal static class MongoRetryPolicy
{
	private static readonly ResiliencePipeline RetryPipeline;

	static MongoRetryPolicy()
	{
		RetryPipeline = new ResiliencePipelineBuilder()
			.AddRetry(new RetryStrategyOptions
			{
				ShouldHandle = new PredicateBuilder().Handle<MongoConnectionException>(),
				MaxRetryAttempts = 1,
				Delay = TimeSpan.FromMilliseconds(100),
			})
			.Build();
	}

	public static Task<TResult> RunWithRetryAsync<T, TResult>(this IMongoCollection<T> collection, Func<IMongoCollection<T>, Task<TResult>> func)
	{
		// On retry the delegate calls func again, so the whole operation is reissued against the
		// same collection.
		return RetryPipeline
			.ExecuteAsync(async _ => await func(collection))
			.AsTask();
	}

	public static TResult RunWithRetry<T, TResult>(this IQueryable<T> queryable, Func<IQueryable<T>, TResult> func)
	{
		return RetryPipeline.Execute(() => func(queryable));
	}
}
