/*
 * Presence states; Maps stores them by name, so renaming changes data.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

public enum UserStatus
{
    None,
    Online,
    Away,
    Dnd,
}
