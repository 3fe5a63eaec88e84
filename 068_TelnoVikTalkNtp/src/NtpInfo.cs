/*
 * Immutable snapshot of clock offset and sync status; Default is the monitor's starting value.
 */
namespace TelnoVik.Talk.Ntp;

public record NtpInfo(TimeSpan CorrectionOffset, bool IsSynchronized, DateTime? LastSyncDate)
{
    public static readonly NtpInfo Default = new(TimeSpan.Zero, false, null);
}
