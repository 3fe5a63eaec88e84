/*
 * The Mongo document for one audit event, built by AuditLogWriter from WriteEventParams and the
 * actor's AuditData; when no collection is configured, the same record goes to the log.
 */
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using TelnoVik.Talk.AuditLog.Services;

namespace TelnoVik.Talk.AuditLog.Entities;

public class AuditLogRecord
{
    [BsonId]
    public ObjectId Id { get; set; }

    public DateTime Timestamp { get; set; }

    /// <summary>
    /// Stored as the member's name rather than its number, so stored records keep their meaning if
    /// enum members are reordered.
    /// </summary>
    [BsonRepresentation(BsonType.String)]
    public AuditLogEventType EventType { get; set; }

    public string? DomainId { get; set; }
    public string? ActorId { get; set; }
    public string? ActorSid { get; set; }
    public string? ActorType { get; set; }
    public string? Email { get; set; }
    public string? SessionIdHash { get; set; }
    public string? ClientIp { get; set; }
    public string? DeviceId { get; set; }
    /// <summary>
    /// Taken as-is from WriteEventParams.UserDataEvent.
    /// </summary>
    public Dictionary<string, object> UserData { get; set; } = new();
}
