/*
 * Decides when personal data must be hidden from anonymous viewers, and applies that hiding to
 * user models in place. The Mask methods change the objects passed to them. MaskPersonalData walks
 * every user reference in a chat message or poll and masks each one.
 */
using TelnoVik.Talk.Chat.Api.Models;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain.Masking;
using TelnoVik.Talk.Polls.Api.Models;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Web.Extensions;

public static class PersonalDataMaskingExtensions
{
    /// <summary>
    /// True only if all of these hold: the viewer is anonymous, the domain has masking enabled,
    /// settings exist, and at least one setting hides something. Example: ShowFullName,
    /// ShowFullPost and ShowAdditionalInfo=true give false.
    /// </summary>
    public static bool IsPersonalDataMaskingRequired(this UserDomain domain, bool isAnonymous, MaskingSettings? maskingSettings)
    {
        return isAnonymous && domain.Features.UserAttributes.MaskingEnabled && maskingSettings is {NameMaskingMode: var nameMode, PostMaskingMode: var postMode, ShowAdditionalInfo: var showInfo} &&
               (nameMode != NameMaskingMode.ShowFullName || postMode != PostMaskingMode.ShowFullPost || !showInfo);
    }

    /// <summary>
    /// Changes the given user and returns that same instance.
    /// </summary>
    public static TalkUser Mask(this TalkUser user, MaskingSettings maskingSettings, string? domainTitle = null)
    {
        if (maskingSettings.NameMaskingMode != NameMaskingMode.ShowFullName)
        {
            // Example: with ShowFirstLetterSurname, the surname "Ivanov" becomes "I.". Any other
            // masking mode, or an empty surname, gives null.
            user.Surname = maskingSettings.NameMaskingMode == NameMaskingMode.ShowFirstLetterSurname && !string.IsNullOrEmpty(user.Surname)
                               ? $"{user.Surname[0]}."
                               : null;

            user.Patronymic = null;
        }

        if (maskingSettings.PostMaskingMode != PostMaskingMode.ShowFullPost)
        {
            // The post is replaced by a fixed label, with the domain title appended when it is not
            // blank.
            user.Post = string.IsNullOrWhiteSpace(domainTitle) ? "Сотрудник компании" : "Сотрудник компании " + domainTitle;
        }

        // When additional info is allowed, department, avatar, profile link and contact details
        // are kept.
        if (maskingSettings.ShowAdditionalInfo)
            return user;

        user.Department = null;
        user.AvatarUrl = null;
        user.ProfileUrl = null;
        user.AvatarInfo = null;
        user.HasEmail = false;
        user.HasMobilePhone = false;
        user.HasInnerPhone = false;
        user.Email = null;
        user.MobilePhone = null;
        user.InnerPhone = null;
        return user;
    }

    public static void Mask(this TalkUserRef? userRef, MaskingSettings maskingSettings, string? domainTitle = null)
    {
        var user = userRef?.UserInfo;
        // A null reference or an anonymous reference without UserInfo is left as it is.
        if (user is not null)
            userRef!.UserInfo = Mask(user, maskingSettings, domainTitle);
    }

    public static void MaskPersonalData(this TalkChatMessage message, MaskingSettings maskingSettings, string? domainTitle = null)
    {
        message.CreatedBy.Mask(maskingSettings, domainTitle);
        message.ReplyOn?.CreatedBy.Mask(maskingSettings, domainTitle);
        message.RemoveInfo?.RemovedBy.Mask(maskingSettings, domainTitle);
        message.Poll?.CreatedBy.Mask(maskingSettings, domainTitle);
    }

    public static void MaskPersonalData(this TalkPoll poll, MaskingSettings maskingSettings, string? domainTitle = null)
    {
        poll.CreatedBy.Mask(maskingSettings, domainTitle);
        foreach (var option in poll.Options)
        {
            // A null VotedUsers list is treated as empty.
            foreach (var userInfo in option.VotedUsers ?? [])
                userInfo.Mask(maskingSettings, domainTitle);
        }
    }
}
