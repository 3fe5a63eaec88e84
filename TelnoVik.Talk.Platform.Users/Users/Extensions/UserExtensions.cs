/*
 * Lazily filters users to those with a non-blank email, keeping their order.
 */
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Platform.Users.Extensions;

public static class UserExtensions
{
    public static IEnumerable<User> OnlyWithEmail(this IEnumerable<User> users) =>
        users.Where(u => !string.IsNullOrWhiteSpace(u.Email));
}
