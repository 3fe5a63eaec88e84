/*
 * Builds a DlpUser from a platform User, copying its key, login and email, taking the name from
 * GetSurnameFirstName, and always setting the type to TalkUser.
 */
using TelnoVik.Talk.Dlp.Common.Models.Vcs;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Dlp.Common.Extensions;

public static class UserExtensions
{
    public static DlpUser ToDlpUser(this User user)
    {
        return new DlpUser
        {
            UserId = user.Key,
            Login = user.Login,
            Name = user.GetSurnameFirstName(),
            Email = user.Email,
            UserType = DlpUserType.TalkUser
        };
    }
}
