/*
 * Keeps the current NtpInfo in a volatile field, so readers get the latest snapshot without
 * locking, and writers replace the whole record.
 */
namespace TelnoVik.Talk.Ntp;

internal class NtpInfoMonitor : INtpInfoMonitor
{
    public NtpInfo Get()
    {
        return _actualInfo;
    }

    public void Update(NtpInfo ntpInfo)
    {
        Interlocked.Exchange(ref _actualInfo, ntpInfo);
    }

    private volatile NtpInfo _actualInfo = NtpInfo.Default;
}
