using Microsoft.Extensions.Logging;

namespace Backyard.Data.MongoDb;

internal static partial class LoggerMessageDefinitions
{
    /// <summary>
    /// Index names and counts go into the structured fields IndexName and Count.
    /// </summary>
    [LoggerMessage(LogLevel.Information, "Index {IndexName} created")]
    public static partial void IndexCreated(ILogger logger, string indexName);

    [LoggerMessage(LogLevel.Information, "Index {IndexName} updated")]
    public static partial void IndexUpdated(ILogger logger, string indexName);

    [LoggerMessage(LogLevel.Information, "Index {IndexName} removed")]
    public static partial void IndexRemoved(ILogger logger, string indexName);

    /// <summary>
    /// Logs one total for a pass rather than one line per index.
    /// </summary>
    [LoggerMessage(LogLevel.Information, "{Count} extra indexes removed")]
    public static partial void IndexesRemoved(ILogger logger, int count);

    [LoggerMessage(LogLevel.Information, "Starting MongoDB index initialization")]
    public static partial void StartingIndexInitialization(ILogger logger);

    [LoggerMessage(LogLevel.Information, "MongoDB index initialization completed")]
    public static partial void CompletedIndexInitialization(ILogger logger);
}
