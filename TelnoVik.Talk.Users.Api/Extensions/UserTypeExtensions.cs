/*
 * Maps the platform UserType to TalkUserType member by member. Any other value, such as an integer
 * cast to UserType that is not one of the four members, throws ArgumentOutOfRangeException.
 */
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Users.Api.Enums;

namespace TelnoVik.Talk.Users.Api.Extensions;

public static class UserTypeExtensions
{
    public static TalkUserType ToApiValue(this UserType type) =>
        type switch
        {
            UserType.User => TalkUserType.User,
            UserType.Guest => TalkUserType.Guest,
            UserType.Bot => TalkUserType.Bot,
            UserType.Kiosk => TalkUserType.Kiosk,
            _ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
        };
}
