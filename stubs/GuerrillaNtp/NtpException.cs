// Stand-in for GuerrillaNtp's NtpException: a failed or invalid NTP query.
namespace GuerrillaNtp;

public class NtpException : Exception
{
    public NtpException(string message, Exception? inner = null)
        : base(message, inner)
    {
    }
}
