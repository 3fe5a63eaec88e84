/*
 * Builds an AuditLogRecord from an event and an actor, then sends it to Mongo or, without a
 * connection string, to the caller's logger. The collection is opened once in the constructor.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using MongoDB.Driver;
using TelnoVik.Talk.AuditLog.Context;
using TelnoVik.Talk.AuditLog.Entities;

namespace TelnoVik.Talk.AuditLog.Services;

/// <summary>
/// Writes to Mongo in the background, so the caller never waits; a failed insert is logged to the
/// caller's logger with the record.
/// </summary>
public class AuditLogWriter : IAuditLogWriter
{
    public AuditLogWriter(IOptions<AuditLogSettings> settings)
    {
        var value = settings.Value;
        // A null or empty connection string leaves _collection null, which makes WriteEvent log
        // records instead of inserting them.
        if (!string.IsNullOrEmpty(value.MongoConnectionString))
            _collection = new MongoClient(value.MongoConnectionString).GetDatabase(value.Database).GetCollection<AuditLogRecord>(value.Collection);
    }

    public void WriteEvent(WriteEventParams eventParams, ILogger logger, AuditData? actorInfo)
    {
        var record = new AuditLogRecord
        {
            Timestamp = DateTime.UtcNow,
            EventType = eventParams.EventType,
            DomainId = eventParams.DomainId ?? actorInfo?.DomainId,
            ActorId = actorInfo?.ActorId,
            ActorSid = actorInfo?.ActorSid,
            ActorType = actorInfo?.ActorType,
            Email = actorInfo?.Email,
            SessionIdHash = actorInfo?.SessionIdHash,
            ClientIp = actorInfo?.ClientIp,
            DeviceId = actorInfo?.DeviceId,
            UserData = eventParams.UserDataEvent,
        };

        if (_collection == null)
        {
            // The @ prefix asks a structured logger to capture the record's properties rather than
            // its ToString output.
            logger.LogInformation("Аудит: {auditEventType} {@auditRecord}", record.EventType, record);
            return;
        }

        // The task is discarded, so WriteEvent returns before the insert ends; Insert catches its
        // own exceptions, so a failure ends up in the log.
        _ = Insert(record, logger);
    }

    private async Task Insert(AuditLogRecord record, ILogger logger)
    {
        try
        {
            // Reached only after WriteEvent has seen a non-null _collection.
            await _collection!.InsertOneAsync(record);
        }
        catch (Exception e)
        {
            logger.LogError(e, "Не удалось записать аудит {auditEventType} {@auditRecord}", record.EventType, record);
        }
    }

    private readonly IMongoCollection<AuditLogRecord>? _collection;
}
