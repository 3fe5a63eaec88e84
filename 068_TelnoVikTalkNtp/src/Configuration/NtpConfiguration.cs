/*
 * Holds the NTP server host, port and per-request timeout, with defaults used when configuration
 * leaves them unset.
 */
using TelnoVik.Talk.Common.CodeAnalyzers.Abstractions;

namespace TelnoVik.Talk.Ntp.Configuration;

[AllowMutable]
public class NtpConfiguration
{
    public string Host { get; set; } = "ntp.time-service.example";
    public int Port { get; set; } = 123;
    public TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(1);
}
