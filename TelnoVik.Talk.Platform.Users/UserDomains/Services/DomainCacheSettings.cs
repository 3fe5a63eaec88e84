/*
 * Domain cache lifetime in minutes; 2.5 minutes gives a two-minute-thirty-second TimeSpan.
 */
namespace TelnoVik.Talk.Platform.UserDomains.Services;

public class DomainCacheSettings
{
    public const string SectionName = "DomainCache";

    public double ExpirationMinutes { get; set; }

    public TimeSpan Expiration => TimeSpan.FromMinutes(ExpirationMinutes);
}
