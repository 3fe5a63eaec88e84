/*
 * Runs every registered index initializer one after another when the host starts background
 * services, and logs the start and end of that work.
 */
namespace Backyard.Data.MongoDb;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

/// <summary>
///     Represents a hosted service that initializes MongoDB indexes in the background.
/// </summary>
internal class MongoDbHostedService : BackgroundService
{
	private readonly IEnumerable<IIndexInitializer>? _indexInitializers;
	private readonly ILogger<MongoDbHostedService> _logger;

	public MongoDbHostedService(IEnumerable<IIndexInitializer>? indexInitializers, ILogger<MongoDbHostedService>? logger = null)
	{
		_indexInitializers = indexInitializers;
		_logger = logger ?? NullLogger<MongoDbHostedService>.Instance;
	}

	protected override async Task ExecuteAsync(CancellationToken cancellationToken)
	{
		// The sequence is materialized once so the emptiness check and the loop see the same
		// items; if it is null or empty, nothing is logged.
		var indexInitializers = _indexInitializers?.ToArray();
		if (indexInitializers == null || !indexInitializers.Any())
		{
			return;
		}

		LoggerMessageDefinitions.StartingIndexInitialization(_logger);

		foreach (IIndexInitializer indexInitializer in indexInitializers)
		{
			// Each initializer is awaited before the next starts; an exception ends the loop and
			// skips the completion log.
			await indexInitializer.UpdateIndexesAsync(cancellationToken).ConfigureAwait(false);
		}

		LoggerMessageDefinitions.CompletedIndexInitialization(_logger);
	}
}
