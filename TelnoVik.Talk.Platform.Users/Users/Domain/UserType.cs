/*
 * Kinds of user, stored by name; IsKioskUser checks Kiosk.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

public enum UserType
{
    User,
    Guest,
    Bot,
    Kiosk,
}
