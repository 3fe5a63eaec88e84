/*
 * The kinds of audited action, stored by name in each record.
 */
namespace TelnoVik.Talk.AuditLog.Services;

public enum AuditLogEventType
{
    TalkApiMethodCalled,
    CreateBroadcastingHost,
    DeleteBroadcastingHost,
    ModifyBroadcastingHostAssignment,
}
