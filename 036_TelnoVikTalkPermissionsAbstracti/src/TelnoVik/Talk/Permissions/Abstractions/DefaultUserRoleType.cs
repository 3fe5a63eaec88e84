namespace TelnoVik.Talk.Permissions.Abstractions;

/// <summary>
/// Стандартные роли пользователей
/// </summary>
public enum DefaultUserRoleType
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a named role.
    /// </summary>
    User = 1,
    AnonymousUser,
    Guest,
}
