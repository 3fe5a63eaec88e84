/*
 * Users options bound from the "Users" section; CacheExpiration defaults to five minutes.
 */
namespace TelnoVik.Talk.Platform.Users.Services;

public class UsersSettings
{
    public const string SectionName = "Users";

    public TimeSpan CacheExpiration { get; set; } = TimeSpan.FromMinutes(5);
}
