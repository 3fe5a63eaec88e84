namespace TelnoVik.Talk.AuditLog;

public class AuditLogSettings
{
    public const string SectionName = "AuditLog";

    /// <summary>
    /// With a connection string records go to the Mongo collection; without one, to the log.
    /// </summary>
    public string? MongoConnectionString { get; set; }

    public string Database { get; set; } = "talk";

    public string Collection { get; set; } = "auditLog";
}
