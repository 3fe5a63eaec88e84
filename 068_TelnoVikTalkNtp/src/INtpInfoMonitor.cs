/*
 * Read access to the latest NTP sync state; Update is internal, so only this assembly publishes
 * new state.
 */
namespace TelnoVik.Talk.Ntp;

public interface INtpInfoMonitor
{
    NtpInfo Get();
    internal void Update(NtpInfo ntpInfo);
}
