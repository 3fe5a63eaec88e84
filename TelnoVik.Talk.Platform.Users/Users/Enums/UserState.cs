/*
 * Three-valued enabled flag, with None as the default value.
 */
namespace TelnoVik.Talk.Platform.Users.Enums;

public enum UserState
{
    None,
    Enabled,
    Disabled,
}
