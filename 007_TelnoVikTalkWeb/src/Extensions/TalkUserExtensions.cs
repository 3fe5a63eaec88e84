/*
 * Converts registered user records into the Talk API's full, short, base-info and guest shapes,
 * and builds domain User objects from OIDC identity data. Caller-supplied flags decide whether
 * email, phones, features and the avatar content hash are copied or replaced by null. The
 * has-email and has-phone flags are still computed from the raw values when the values themselves
 * are withheld. Status values are mapped both ways between the domain and API enums. Avatar,
 * face-rectangle and role conversions are private helpers shared by the public mappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.Talk.Api.Entities;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Users.Api.Enums;
using TelnoVik.Talk.Users.Api.Extensions;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Web.Extensions
{
    public static class TalkUserExtensions
    {
        /// <summary>
        /// Phones and features appear only when includePersonalInfo is set, and disabled users get
        /// null avatar and profile URLs. Role infos are built only when roles is non-null; roleIds
        /// is passed through unchanged.
        /// </summary>
        public static TalkUser ToTalkUser(this IRegisteredUserInfo user, bool includePersonalInfo, bool includeAdminView = false, bool includeEmail = false, string[]? roleIds = null, IEnumerable<UserRoleRef>? roles = null)
        {
            // Email is shown when personal info and email are both requested, in admin view, or
            // for any bot. For example, includePersonalInfo true, includeEmail false, not admin
            // view and not a bot gives null, while the same flags for a bot give the real email.
            var email = (includePersonalInfo && includeEmail) || includeAdminView || user.Type == UserType.Bot ? user.Email : null;
            return TalkUser.Create(
                user.Key,
                user.Type.ToApiValue(),
                user.Login,
                !string.IsNullOrWhiteSpace(user.Email),
                email,
                user.Firstname,
                user.Surname,
                user.Patronymic,
                user.Department,
                user.Post,
                user.Disabled ? null : user.AvatarUrl,
                user.Disabled ? null : user.ProfileUrl,
                !string.IsNullOrWhiteSpace(user.MobilePhone),
                includePersonalInfo ? user.MobilePhone : null,
                !string.IsNullOrWhiteSpace(user.InnerPhone),
                includePersonalInfo ? user.InnerPhone : null,
                includePersonalInfo ? user.Features : null,
                roleIds,
                roles != null ? ToTalkRoleInfos(roles) : null,
                user.Disabled,
                user.DeletedBySelf,
                ToTalkAvatarInfo(user.GetAvatarInfo(), includeAdminView),
                ToApiValue(user.Status),
                user.Removed
            );
        }

        /// <summary>
        /// Login and email are masked unless the current user is a root administrator. Role ids are
        /// looked up by user.Id rather than Key, and a user missing from the dictionary gets null
        /// roles. The inactive flag comes from Inactive() rather than Disabled.
        /// </summary>
        public static TalkUser ToShortTalkUser(this IRegisteredUserInfo user, bool isCurrentUserRootAdministrator, Dictionary<string, string[]> usersRoleIdsByUserId)
        {
            return TalkUser.Create(
                user.Key,
                isCurrentUserRootAdministrator ? user.Login : user.Login.MaskLogin(),
                !string.IsNullOrWhiteSpace(user.Email),
                isCurrentUserRootAdministrator ? user.Email : user.Email.MaskEmail(),
                user.Firstname,
                user.Surname,
                user.Patronymic,
                user.Department,
                user.Type.ToApiValue(),
                usersRoleIdsByUserId.TryGetValue(user.Id, out var roleIds) ? roleIds : null,
                user.Inactive(),
                user.DeletedBySelf,
                user.Removed
            );
        }

        /// <summary>
        /// Email, phone numbers and features are never included, only the has-email and has-phone
        /// flags. The avatar content hash is withheld because admin view is fixed to false.
        /// </summary>
        public static TalkUserBaseInfo ToTalkUserWithoutPersonalInfo(this IRegisteredUserInfo user, string[]? roleIds = null, UserRoleRef[]? roles = null)
        {
            return TalkUserBaseInfo.Create(
                user.Key,
                user.Type.ToApiValue(),
                user.Login,
                !string.IsNullOrWhiteSpace(user.Email),
                user.Firstname,
                user.Surname,
                user.Patronymic,
                user.Department,
                user.Post,
                user.Disabled ? null : user.AvatarUrl,
                user.Disabled ? null : user.ProfileUrl,
                !string.IsNullOrWhiteSpace(user.MobilePhone),
                !string.IsNullOrWhiteSpace(user.InnerPhone),
                roleIds,
                roles != null ? ToTalkRoleInfos(roles) : null,
                user.Disabled,
                user.DeletedBySelf,
                ToTalkAvatarInfo(user.GetAvatarInfo(), false),
                ToApiValue(user.Status),
                user.Removed
            );
        }

        /// <summary>
        /// Email, mobile phone and avatar URL are copied with no visibility flags and no disabled
        /// check, unlike the other user mappers.
        /// </summary>
        public static TalkGuest ToTalkGuest(this IRegisteredUserInfo user)
        {
            return new TalkGuest
            {
                Key = user.Key,
                Email = user.Email,
                Login = user.Login,
                Firstname = user.Firstname,
                Surname = user.Surname,
                Patronymic = user.Patronymic,
                AvatarUrl = user.AvatarUrl,
                MobilePhone = user.MobilePhone,
                Status = ToApiValue(user.Status)
            };
        }

        /// <summary>
        /// A null or empty OIDC email is stored as an empty string. No type argument is passed
        /// here, unlike ToGuest.
        /// </summary>
        public static User ToUser(this OidcUserInfo oidcUser, UserDomain domain)
        {
            var user = User.Create(
                domain: domain,
                key: oidcUser.Key,
                login: oidcUser.Login,
                firstname: oidcUser.Firstname,
                surname: oidcUser.Surname,
                patronymic: oidcUser.Patronymic,
                post: oidcUser.Post,
                email: string.IsNullOrEmpty(oidcUser.Email) ? string.Empty : oidcUser.Email,
                avatarUrl: oidcUser.Picture,
                profileUrl: oidcUser.ProfileUrl,
                department: oidcUser.Department,
                portalUserId: oidcUser.PortalUserId
            );

            // Phones are assigned after creation because the Create call carries no phone
            // arguments.
            user.MobilePhone = oidcUser.Phone;
            user.InnerPhone = oidcUser.InnerPhone;
            user.TownPhone = oidcUser.TownPhone;

            return user;
        }

        /// <summary>
        /// Same as ToUser except that the type is fixed to Guest and the email is passed unchanged,
        /// so a null email is not turned into an empty string.
        /// </summary>
        public static User ToGuest(this OidcUserInfo oidcUser, UserDomain domain)
        {
            var user = User.Create(
                domain: domain,
                key: oidcUser.Key,
                login: oidcUser.Login,
                firstname: oidcUser.Firstname,
                surname: oidcUser.Surname,
                patronymic: oidcUser.Patronymic,
                post: oidcUser.Post,
                email: oidcUser.Email,
                avatarUrl: oidcUser.Picture,
                profileUrl: oidcUser.ProfileUrl,
                type: UserType.Guest,
                department: oidcUser.Department,
                portalUserId: oidcUser.PortalUserId
            );

            user.MobilePhone = oidcUser.Phone;
            user.InnerPhone = oidcUser.InnerPhone;
            user.TownPhone = oidcUser.TownPhone;

            return user;
        }

        /// <summary>
        /// Any value outside the four named statuses throws ArgumentOutOfRangeException, so a new
        /// domain status needs a case here.
        /// </summary>
        public static TalkUserStatus ToApiValue(this UserStatus userStatus)
        {
            return userStatus switch
            {
                UserStatus.None => TalkUserStatus.None,
                UserStatus.Dnd => TalkUserStatus.Dnd,
                UserStatus.Away => TalkUserStatus.Away,
                UserStatus.Online => TalkUserStatus.Online,
                _ => throw new ArgumentOutOfRangeException(nameof(userStatus), userStatus, null)
            };
        }

        /// <summary>
        /// Inverse of ToApiValue. An unknown API value throws ArgumentOutOfRangeException carrying
        /// a validation message.
        /// </summary>
        public static UserStatus ToEntityValue(this TalkUserStatus value)
        {
            return value switch
            {
                TalkUserStatus.None => UserStatus.None,
                TalkUserStatus.Away => UserStatus.Away,
                TalkUserStatus.Online => UserStatus.Online,
                TalkUserStatus.Dnd => UserStatus.Dnd,
                _ => throw new ArgumentOutOfRangeException(nameof(value), value, "Невалидный статус пользователя")
            };
        }

        /// <summary>
        /// Builds a new, reduced user for lobby display. For an anonymous actor only Firstname
        /// survives; otherwise key, surname, patronymic and avatar data are also kept. Fields not
        /// set here, such as login and email, are never copied.
        /// </summary>
        public static TalkUser ToLobbyUserInfo(this TalkUser user, bool forAnonymousActor)
        {
            return new TalkUser
            {
                Key = forAnonymousActor ? null : user.Key,
                Surname = forAnonymousActor ? null : user.Surname,
                Firstname = user.Firstname,
                Patronymic = forAnonymousActor ? null : user.Patronymic,
                AvatarUrl = forAnonymousActor ? null : user.AvatarUrl,
                AvatarInfo = forAnonymousActor ? null : user.AvatarInfo,
            };
        }

        /// <summary>
        /// The content hash is kept only in admin view. Dimensions and face rectangle are copied
        /// either way, and a null face stays null.
        /// </summary>
        private static TalkAvatarInfo? ToTalkAvatarInfo(this AvatarInfo? avatarInfo, bool includeAdminView)
        {
            if (avatarInfo == null)
                return null;

            return new TalkAvatarInfo
            {
                Height = avatarInfo.Height,
                Width = avatarInfo.Width,
                Face = ToTalkFaceRectangle(avatarInfo.Face),
                ContentHash = includeAdminView ? avatarInfo.ContentHash : null
            };
        }

        private static TalkFaceRectangle? ToTalkFaceRectangle(this FaceRectangle? faceRectangle)
        {
            if (faceRectangle == null)
                return null;

            return new TalkFaceRectangle
            {
                X = faceRectangle.X,
                Y = faceRectangle.Y,
                Height = faceRectangle.Height,
                Width = faceRectangle.Width
            };
        }

        private static TalkRoleInfo ToTalkRoleInfo(this UserRoleRef userRoleRef)
        {
            return new TalkRoleInfo(userRoleRef.RoleId, userRoleRef.Title);
        }

        /// <summary>
        /// Keeps the input order. Empty input gives an empty array; callers check for null before
        /// calling.
        /// </summary>
        private static TalkRoleInfo[] ToTalkRoleInfos(this IEnumerable<UserRoleRef> userRoleRefs)
        {
            return userRoleRefs.Select(userRoleRef => ToTalkRoleInfo(userRoleRef)).ToArray();
        }
    }
}
