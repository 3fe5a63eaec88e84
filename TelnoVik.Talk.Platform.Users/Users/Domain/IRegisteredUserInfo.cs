/*
 * Read-only view of a registered user's profile, state and features. User implements it, returning
 * its stored AvatarInfo and computing Inactive from Disabled or Removed.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

public interface IRegisteredUserInfo
{
    string Id { get; }
    string Key { get; }
    string Login { get; }
    string? Firstname { get; }
    string? Surname { get; }
    string? Patronymic { get; }
    string? Post { get; }
    string? Email { get; }
    string? AvatarUrl { get; }
    string? ProfileUrl { get; }
    string? Department { get; }
    string? MobilePhone { get; }
    string? InnerPhone { get; }
    UserType Type { get; }
    UserStatus Status { get; }
    UserFeatures? Features { get; }
    bool Disabled { get; }
    bool Removed { get; }
    bool DeletedBySelf { get; }
    AvatarInfo? GetAvatarInfo();
    bool Inactive();
}
