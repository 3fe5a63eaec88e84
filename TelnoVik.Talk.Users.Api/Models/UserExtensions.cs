using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Users.Api.Enums;
using TelnoVik.Talk.Users.Api.Extensions;

namespace TelnoVik.Talk.Users.Api.Models;

public static class UserExtensions
{
    /// <summary>
    /// The public card of a user: no e-mail, phones or features, only whether they exist; null stays null.
    /// </summary>
    public static TalkUser? ToTalkUser(this User? user) =>
        user == null
            ? null
            : TalkUser.Create(user.Key, user.Type.ToApiValue(), user.Login, !string.IsNullOrWhiteSpace(user.Email), null, user.Firstname, user.Surname,
                              user.Patronymic, user.Department, user.Post, user.Disabled ? null : user.AvatarUrl, user.Disabled ? null : user.ProfileUrl,
                              !string.IsNullOrWhiteSpace(user.MobilePhone), null, !string.IsNullOrWhiteSpace(user.InnerPhone), null, null, null, null,
                              user.Disabled, user.DeletedBySelf, null, (TalkUserStatus)user.Status, user.Removed);
}
