/*
 * Stored user profile belonging to one domain. Create builds a new user from a domain and profile
 * fields, adding a generated id and the UTC creation time. The mutators change fields in memory
 * only, and saving goes through IUsersService.UpdateUser. Create and UpdateEmail lowercase emails,
 * which GetByEmails relies on when it matches lowercased input.
 */
using Backyard.Data;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Platform.Users.Domain;

public class User : IRegisteredUserInfo, IHasPrimaryKey<string>
{
    /// <summary>
    /// The last activity date is written at most once per this span.
    /// </summary>
    public static readonly TimeSpan ActivityUpdateTimeSpan = TimeSpan.FromMinutes(5);

    public string Id { get; set; } = null!;
    public string DomainId { get; set; } = null!;
    public string Key { get; set; } = null!;
    public string Login { get; set; } = null!;
    public string? Firstname { get; set; }
    public string? Surname { get; set; }
    public string? Patronymic { get; set; }
    public string? Post { get; set; }
    public string? Email { get; set; }
    public string? AvatarUrl { get; set; }
    public string? ProfileUrl { get; set; }
    public string? Department { get; set; }
    public string? PortalUserId { get; set; }
    public string? MobilePhone { get; set; }
    public string? InnerPhone { get; set; }
    public string? TownPhone { get; set; }
    public UserType Type { get; set; }
    public UserStatus Status { get; set; }
    public UserFeatures? Features { get; set; }
    public AvatarInfo? AvatarInfo { get; set; }
    public bool Disabled { get; set; }
    public bool Removed { get; set; }
    public bool DeletedBySelf { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime? LastActivityDate { get; set; }

    public static User Create(UserDomain domain, string key, string login, string? firstname, string? surname, string? patronymic, string? post,
                              string? email, string? avatarUrl, string? profileUrl, UserType type = UserType.User, string? department = null,
                              string? portalUserId = null) =>
        new()
        {
            Id = IdGenerator.Generate(16),
            DomainId = domain.Id,
            Key = key,
            Login = login,
            Firstname = firstname,
            Surname = surname,
            Patronymic = patronymic,
            Post = post,
            Email = email?.ToLowerInvariant(),
            AvatarUrl = avatarUrl,
            ProfileUrl = profileUrl,
            Type = type,
            Department = department,
            PortalUserId = portalUserId,
            CreateDate = DateTime.UtcNow,
        };

    /// <summary>
    /// Only a non-null title is applied, and it replaces Firstname.
    /// </summary>
    public void Modify(string? title = null)
    {
        if (title != null)
            Firstname = title;
    }

    public void UpdateEmail(string? email) => Email = email?.ToLowerInvariant();

    /// <summary>
    /// Soft delete: the document stays, and only Removed is set, which Inactive and GetByEmails
    /// read.
    /// </summary>
    public void Delete() => Removed = true;

    public AvatarInfo? GetAvatarInfo() => AvatarInfo;

    /// <summary>
    /// True when either flag is set; for example, Disabled false and Removed true gives true.
    /// </summary>
    public bool Inactive() => Disabled || Removed;

    public bool IsKioskUser() => Type == UserType.Kiosk;

    /// <summary>
    /// Returns the enum member name, such as "Kiosk".
    /// </summary>
    public string GetActorType() => Type.ToString();

    /// <summary>
    /// Blank parts are dropped, so Surname "Ivanov" with no Firstname gives "Ivanov", and both
    /// blank give an empty string.
    /// </summary>
    public string GetSurnameFirstName() => UserExtensionsInternal.JoinNames(Surname, Firstname);

    /// <summary>
    /// "Surname F." or, without a surname, the first name alone.
    /// </summary>
    public string GetShortName() =>
        string.IsNullOrWhiteSpace(Surname) ? Firstname ?? Login : UserExtensionsInternal.JoinNames(Surname, string.IsNullOrWhiteSpace(Firstname) ? null : $"{Firstname[0]}.");
}
