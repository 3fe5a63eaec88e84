/*
 * Five device check outcomes numbered 0 to 4 in declared order, so Unknown is the default zero
 * value.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public enum KioskDeviceCheckStatus
    {
        Unknown,
        Ok,
        Warn,
        Error,
        NotFound,
    }
}
