/*
 * Turns stored chat messages and chat message events into the TalkChatMessage and
 * TalkChatUpdatedMessage API models, including the sender reference, reply info, remove info, file
 * attachments and poll attachment. The overloads that take a stored message and a new-message
 * event fill different subsets of fields. The masking overload first builds the full model and
 * then hides personal data in place, using PersonalDataMaskingExtensions. The sender reference is
 * built once and reused as the poll creator, so both properties point at the same TalkUserRef
 * object.
 */
using TelnoVik.Talk.Chat;
using TelnoVik.Talk.Chat.Api.Models;
using TelnoVik.Talk.Chat.Entities;
using TelnoVik.Talk.Chat.Events;
using TelnoVik.Talk.Common.Data.Media;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Domain.Masking;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Web.Extensions;

public static class ChatExtensions
{
    public static TalkChatMessage ToTalkMessage(
        this ChatMessage message,
        ChatPollAttachment? poll,
        User? createdBy = null,
        User? replyCreatedBy = null,
        User? removedBy = null,
        bool includeAdminView = false)
    {
        // Built once and shared with the poll attachment below, so any change made through
        // message.CreatedBy is also seen through Poll.CreatedBy.
        var createdByTalk = message.CreatedBy.ToTalkUserRef(createdBy, includeAdminView);

        return new TalkChatMessage
        {
            Id = message.ClientId,
            CreatedBy = createdByTalk,
            Created = message.Created,
            ChannelId = message.ChannelId,
            ReplyOn = message.HasReply ? message.ReplyOn.ToTalkReplyInfo(replyCreatedBy) : null,
            Text = message.Text,
            RemoveInfo = message.ToTalkChatRemoveInfo(removedBy),
            Files = message.Files.ToTalkAttachments(),
            Poll = poll.ToTalkChatPollAttachment(createdByTalk),
            ParentId = message.ParentId,
            IsTrustedAnswer = message.IsTrustedAnswer,
            Status = message.Status,
            RepliesCount = message.RepliesCount,
            ReactionCounts = message.ReactionCounts,
        };
    }

    /// <summary>
    /// This event overload leaves RemoveInfo and ReactionCounts unset. Unlike the stored-message
    /// overload, Files stays null unless the event carries at least one attachment, while the
    /// stored-message path gives an empty array.
    /// </summary>
    public static TalkChatMessage ToTalkMessage(this ChatNewMessageEvent newMessageEvent)
    {
        // There is no profile lookup here: the user data comes only from what the event itself
        // carries.
        var createdByTalk = newMessageEvent.CreatedBy.ToTalkUserRef();
        var talkChatMessage = new TalkChatMessage
        {
            Id = newMessageEvent.MessageId,
            Text = newMessageEvent.Text,
            Files = newMessageEvent.Attachment is { Length: > 0 } ? newMessageEvent.Attachment.ToTalkAttachments() : null,
            Poll = newMessageEvent.Poll.ToTalkChatPollAttachment(createdByTalk),
            Created = newMessageEvent.Timestamp,
            ChannelId = newMessageEvent.ChannelId,
            CreatedBy = createdByTalk,
            ReplyOn = newMessageEvent.ReplyBy?.ToTalkReplyInfo(),
            ParentId = newMessageEvent.ParentId,
            IsTrustedAnswer = newMessageEvent.IsTrustedAnswer,
            Status = newMessageEvent.Status,
            RepliesCount = newMessageEvent.RepliesCount,
        };
        return talkChatMessage;
    }

    /// <summary>
    /// Masking changes the message after it is built, and only runs when settings are given. With
    /// null settings, the result is the same as the overload above.
    /// </summary>
    public static TalkChatMessage ToTalkMessage(this ChatNewMessageEvent newMessageEvent, MaskingSettings? maskingSettings, string? domainTitle = null)
    {
        var talkChatMessage = newMessageEvent.ToTalkMessage();

        if (maskingSettings != null)
            talkChatMessage.MaskPersonalData(maskingSettings, domainTitle);

        return talkChatMessage;
    }

    /// <summary>
    /// Only the id, channel, status and timestamp are carried over, so the client gets a status
    /// change and no new content.
    /// </summary>
    public static TalkChatUpdatedMessage ToTalkMessage(this ChatUpdatedMessageEvent newMessageEvent)
    {
        return new TalkChatUpdatedMessage
        {
            Id = newMessageEvent.MessageId,
            ChannelId = newMessageEvent.ChannelId,
            Status = newMessageEvent.Status,
            Updated = newMessageEvent.Timestamp
        };
    }

    /// <summary>
    /// Anonymous users get a reference with no UserInfo, and only the anonymous id and name are
    /// set. For other users, TalkUser.Create is called with the key, which is asserted non-null.
    /// </summary>
    public static TalkUserRef ToTalkUserRef(this ChatTransferableUserInfo transferUser)
    {
        TalkUser? talkUserInfo = null;
        if (!transferUser.IsAnonymous)
        {
            // Email and phone values are not passed on. Only the has-email and has-phone flags are
            // taken from whether the source strings are non-blank. Department, tags, roles and
            // avatar info are left empty.
            talkUserInfo = TalkUser.Create(
                key: transferUser.Key!,
                type: default,
                invitedByUser: default,
                hasEmail: !string.IsNullOrWhiteSpace(transferUser.Email),
                email: default,
                firstname: transferUser.Firstname,
                surname: transferUser.Surname,
                patronymic: transferUser.Patronymic,
                department: null,
                post: transferUser.Post,
                avatarUrl: transferUser.AvatarUrl,
                profileUrl: transferUser.ProfileUrl,
                hasMobilePhone: !string.IsNullOrWhiteSpace(transferUser.MobilePhone),
                mobilePhone: default,
                hasInnerPhone: !string.IsNullOrWhiteSpace(transferUser.InnerPhone),
                innerPhone: default,
                tags: default,
                nameTags: default!,
                roles: default,
                disabled: transferUser.Disabled,
                deletedBySelf: transferUser.DeletedBySelf,
                avatarInfo: null,
                status: transferUser.Status.ToApiValue());
        }

        return new TalkUserRef
        {
            AnonymousId = transferUser.AnonymousId,
            AnonymousName = transferUser.AnonymousName,
            UserInfo = talkUserInfo
        };
    }

    /// <summary>
    /// Reply info from an event never sets Removed, and its text is copied as it is.
    /// </summary>
    static TalkChatReplyInfo ToTalkReplyInfo(this ChatEventReplayInfo replyInfo)
    {
        return new TalkChatReplyInfo
        {
            CreatedBy = replyInfo.CreatedBy.ToTalkUserRef(),
            Text = replyInfo.Text,
            MessageId = replyInfo.ClientId,
        };
    }

    /// <summary>
    /// Reply info from a stored message takes its text from GetText and copies the Removed flag.
    /// This is unlike the event overload above.
    /// </summary>
    static TalkChatReplyInfo ToTalkReplyInfo(this ChatMessageReplyInfo replyInfo, User? profile = null)
    {
        return new TalkChatReplyInfo
        {
            CreatedBy = replyInfo.CreatedBy.ToTalkUserRef(profile),
            Text = replyInfo.GetText(),
            MessageId = replyInfo.ClientId,
            Removed = replyInfo.Removed
        };
    }

    static TalkChatRemoveInfo? ToTalkChatRemoveInfo(this ChatMessage chatMessage, User? profile = null)
    {
        // A message that is not removed gets no remove info, so RemoveInfo is null in the API
        // model.
        if (!chatMessage.Removed)
            return null;

        return new TalkChatRemoveInfo
        {
            RemovedBy = profile.ToTalkUser(),
            Removed = chatMessage.RemovedDate
        };
    }

    /// <summary>
    /// Null input gives an empty array. Each attachment is copied into a new object, and
    /// MediaMetaData is rebuilt from its width and height only when present.
    /// </summary>
    static ChatFileAttachment[] ToTalkAttachments(this ChatFileAttachment[]? files)
    {
        if (files == null)
            return [];
        return files.Select(x => new ChatFileAttachment
        {
            FileName = x.FileName,
            ContentType = x.ContentType,
            FileId = x.FileId,
            MediaMetaData = x.MediaMetaData != null ? MediaSize.Create(x.MediaMetaData.Width, x.MediaMetaData.Height) : null,
            Size = x.Size
        }).ToArray();
    }

    /// <summary>
    /// The creator is passed in rather than read from the poll. A null poll gives null, so messages
    /// without a poll have no Poll property.
    /// </summary>
    static TalkChatPollAttachment? ToTalkChatPollAttachment(this ChatPollAttachment? poll, TalkUserRef createdBy)
    {
        if (poll == null)
            return null;
        return new TalkChatPollAttachment
        {
            Id = poll.Id,
            Title = poll.Title,
            IsAnonymous = poll.IsAnonymous,
            IsMultiSelection = poll.IsMultiSelection,
            IsRevoteDisabled = poll.IsRevoteDisabled,
            Created = poll.Created,
            CreatedBy = createdBy,
            VotesCount = poll.VotesCount,
            Options = poll.Options.Select(x => new TalkChatPollAttachmentOption
            {
                Id = x.Id,
                Text = x.Text,
                Order = x.Order,
                IsCorrectAnswer = x.IsCorrectAnswer,
                VotesCount = x.VotesCount,
                IsChosenByUser = x.IsChosenByUser
            }).ToArray(),
            IsCompleted = poll.IsCompleted,
            IsPublished = poll.IsPublished,
            PublishDate = poll.PublishDate
        };
    }
}
