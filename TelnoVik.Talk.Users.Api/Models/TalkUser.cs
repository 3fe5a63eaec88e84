/*
 * Shapes the users API returns: a base card, a full user that adds contacts, features and tags, a
 * guest, role and avatar details, and a reference that is either a registered user or an anonymous
 * one. Every type is a mutable bag of properties. The static Create factories only copy their
 * arguments and leave each property they do not take at its default. The Has flags let a card say
 * whether an e-mail or phone exists while the value stays null, as ToTalkUser in UserExtensions
 * does.
 */
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Users.Api.Enums;

namespace TelnoVik.Talk.Users.Api.Models;

public class TalkUserBaseInfo
{
    public string? Key { get; set; }
    public TalkUserType Type { get; set; }
    public string? Login { get; set; }
    public bool HasEmail { get; set; }
    public string? Firstname { get; set; }
    public string? Surname { get; set; }
    public string? Patronymic { get; set; }
    public string? Department { get; set; }
    public string? Post { get; set; }
    /// <summary>
    /// ToTalkUser leaves AvatarUrl and ProfileUrl null for disabled users, whatever the platform
    /// user holds.
    /// </summary>
    public string? AvatarUrl { get; set; }
    public string? ProfileUrl { get; set; }
    public bool HasMobilePhone { get; set; }
    public bool HasInnerPhone { get; set; }
    /// <summary>
    /// RoleIds holds bare ids, while Roles pairs ids with titles that may be null. Each of the two
    /// may be null independently of the other.
    /// </summary>
    public string[]? RoleIds { get; set; }
    public TalkRoleInfo[]? Roles { get; set; }
    public bool Disabled { get; set; }
    public bool DeletedBySelf { get; set; }
    public TalkAvatarInfo? AvatarInfo { get; set; }
    /// <summary>
    /// When no value is set, Status is None, the enum's first member.
    /// </summary>
    public TalkUserStatus Status { get; set; }
    public bool Removed { get; set; }

    /// <summary>
    /// Sets every property of the base card. The login parameter is non-null here, although the
    /// property allows null.
    /// </summary>
    public static TalkUserBaseInfo Create(string key, TalkUserType type, string login, bool hasEmail, string? firstname, string? surname, string? patronymic,
                                          string? department, string? post, string? avatarUrl, string? profileUrl, bool hasMobilePhone, bool hasInnerPhone,
                                          string[]? roleIds, TalkRoleInfo[]? roles, bool disabled, bool deletedBySelf, TalkAvatarInfo? avatarInfo,
                                          TalkUserStatus status, bool removed) =>
        new()
        {
            Key = key, Type = type, Login = login, HasEmail = hasEmail, Firstname = firstname, Surname = surname, Patronymic = patronymic,
            Department = department, Post = post, AvatarUrl = avatarUrl, ProfileUrl = profileUrl, HasMobilePhone = hasMobilePhone,
            HasInnerPhone = hasInnerPhone, RoleIds = roleIds, Roles = roles, Disabled = disabled, DeletedBySelf = deletedBySelf,
            AvatarInfo = avatarInfo, Status = status, Removed = removed,
        };
}

/// <summary>
/// A user as the API shows it; personal fields stay null unless the caller may see them.
/// </summary>
public class TalkUser : TalkUserBaseInfo
{
    public string? Email { get; set; }
    public string? MobilePhone { get; set; }
    public string? InnerPhone { get; set; }
    public UserFeatures? Features { get; set; }
    /// <summary>
    /// Only the short list form sets this; the other two factories leave it false.
    /// </summary>
    public bool Inactive { get; set; }
    public string? InvitedByUser { get; set; }
    public string[]? Tags { get; set; }
    public string[]? NameTags { get; set; }

    /// <summary>
    /// The 24-argument form, the one ToTalkUser calls. It sets Features and RoleIds but leaves
    /// Inactive, InvitedByUser, Tags and NameTags at their defaults. The three overloads take 24,
    /// 23 and 13 arguments, so a call that passes nulls still binds to exactly one.
    /// </summary>
    public static TalkUser Create(string key, TalkUserType type, string login, bool hasEmail, string? email, string? firstname, string? surname,
                                  string? patronymic, string? department, string? post, string? avatarUrl, string? profileUrl, bool hasMobilePhone,
                                  string? mobilePhone, bool hasInnerPhone, string? innerPhone, UserFeatures? features, string[]? roleIds,
                                  TalkRoleInfo[]? roles, bool disabled, bool deletedBySelf, TalkAvatarInfo? avatarInfo, TalkUserStatus status, bool removed) =>
        new()
        {
            Key = key, Type = type, Login = login, HasEmail = hasEmail, Email = email, Firstname = firstname, Surname = surname,
            Patronymic = patronymic, Department = department, Post = post, AvatarUrl = avatarUrl, ProfileUrl = profileUrl,
            HasMobilePhone = hasMobilePhone, MobilePhone = mobilePhone, HasInnerPhone = hasInnerPhone, InnerPhone = innerPhone,
            Features = features, RoleIds = roleIds, Roles = roles, Disabled = disabled, DeletedBySelf = deletedBySelf,
            AvatarInfo = avatarInfo, Status = status, Removed = removed,
        };

    /// <summary>
    /// The 23-argument form. It sets InvitedByUser, Tags and NameTags, but leaves Login, RoleIds
    /// and Features null and Removed and Inactive false.
    /// </summary>
    public static TalkUser Create(string key, TalkUserType type, string? invitedByUser, bool hasEmail, string? email, string? firstname, string? surname,
                                  string? patronymic, string? department, string? post, string? avatarUrl, string? profileUrl, bool hasMobilePhone,
                                  string? mobilePhone, bool hasInnerPhone, string? innerPhone, string[]? tags, string[]? nameTags,
                                  TalkRoleInfo[]? roles, bool disabled, bool deletedBySelf, TalkAvatarInfo? avatarInfo, TalkUserStatus status) =>
        new()
        {
            Key = key, Type = type, InvitedByUser = invitedByUser, HasEmail = hasEmail, Email = email, Firstname = firstname, Surname = surname,
            Patronymic = patronymic, Department = department, Post = post, AvatarUrl = avatarUrl, ProfileUrl = profileUrl,
            HasMobilePhone = hasMobilePhone, MobilePhone = mobilePhone, HasInnerPhone = hasInnerPhone, InnerPhone = innerPhone,
            Tags = tags, NameTags = nameTags, Roles = roles, Disabled = disabled, DeletedBySelf = deletedBySelf, AvatarInfo = avatarInfo,
            Status = status,
        };

    /// <summary>
    /// The short form for user lists.
    /// </summary>
    public static TalkUser Create(string key, string login, bool hasEmail, string? email, string? firstname, string? surname, string? patronymic,
                                  string? department, TalkUserType type, string[]? roleIds, bool inactive, bool deletedBySelf, bool removed) =>
        new()
        {
            Key = key, Login = login, HasEmail = hasEmail, Email = email, Firstname = firstname, Surname = surname, Patronymic = patronymic,
            Department = department, Type = type, RoleIds = roleIds, Inactive = inactive, DeletedBySelf = deletedBySelf, Removed = removed,
        };
}

/// <summary>
/// Not derived from TalkUserBaseInfo: it carries e-mail and mobile phone values directly and has no
/// Has flags, type or roles.
/// </summary>
public class TalkGuest
{
    public string? Key { get; set; }
    public string? Email { get; set; }
    public string? Login { get; set; }
    public string? Firstname { get; set; }
    public string? Surname { get; set; }
    public string? Patronymic { get; set; }
    public string? AvatarUrl { get; set; }
    public string? MobilePhone { get; set; }
    public TalkUserStatus Status { get; set; }
}

/// <summary>
/// Only Title may be null; RoleId is required by the positional constructor.
/// </summary>
public record TalkRoleInfo(string RoleId, string? Title);

public class TalkAvatarInfo
{
    public int Width { get; set; }
    public int Height { get; set; }
    /// <summary>
    /// Null when no face rectangle is given; ContentHash may likewise be null.
    /// </summary>
    public TalkFaceRectangle? Face { get; set; }
    public string? ContentHash { get; set; }
}

public class TalkFaceRectangle
{
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}

/// <summary>
/// Either a registered user (UserInfo) or an anonymous one (AnonymousId, AnonymousName).
/// </summary>
public class TalkUserRef
{
    /// <summary>
    /// The two factories each fill only one side, but the public setters allow both sides, or
    /// neither, to be set.
    /// </summary>
    public TalkUser? UserInfo { get; set; }
    public string? AnonymousId { get; set; }
    public string? AnonymousName { get; set; }

    public static TalkUserRef User(TalkUser user) => new() { UserInfo = user };

    /// <summary>
    /// AnonymousId is optional, so an anonymous reference may carry a name alone.
    /// </summary>
    public static TalkUserRef Anonymous(string anonymousName, string? anonymousId = null) => new() { AnonymousName = anonymousName, AnonymousId = anonymousId };
}
