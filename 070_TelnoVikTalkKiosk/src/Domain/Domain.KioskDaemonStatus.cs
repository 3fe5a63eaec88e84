/*
 * Four kiosk daemon states numbered 0 to 3 in declared order, so Inactive is the default zero
 * value.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public enum KioskDaemonStatus
    {
        Inactive,
        Active,
        Blocked,
        NotActivated,
    }
}
