/*
 * Builds TalkPoll API models from stored polls, either with vote data or without it.
 * GroupByOptions turns a vote array into a map from option id to votes. The map is then passed to
 * ToTalkPoll so each option can count its votes and mark whether the current user chose it. The
 * masking overload builds the vote-free model and then hides personal data in place.
 */
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Domain.Masking;
using TelnoVik.Talk.Platform.Users.Extensions;
using TelnoVik.Talk.Polls.Api.Models;
using TelnoVik.Talk.Polls.Models;

namespace TelnoVik.Talk.Web.Extensions;

public static class PollExtensions
{
    public static Dictionary<string, IEnumerable<Vote>> GroupByOptions(this Vote[] votes)
    {
        // A multi-selection vote appears once for each option it names. Example: vote A for
        // [o1,o2] and vote B for [o2] give o1:[A] and o2:[A,B]. Options with no votes are absent
        // from the map.
        var tuples = votes.SelectMany(vote => vote.OptionIds.Select(optionId => new
        {
            OptionId = optionId,
            Vote     = vote
        }));

        return tuples.GroupBy(x => x.OptionId).ToDictionary(x => x.Key, x => x.Select(y => y.Vote));
    }

    /// <summary>
    /// VotesCount is the number of vote records, not selections. With the example above, VotesCount
    /// is 2 while the option counts add up to 3. Null votes give 0.
    /// </summary>
    public static TalkPoll ToTalkPoll(
        this Poll poll,
        Vote[]? votes,
        Dictionary<string, IEnumerable<Vote>> votesByOptions,
        User? createdBy,
        UserInfo? currentUser)
    {
        return new TalkPoll
        {
            Id = poll.Id,
            CreatedBy = poll.CreatedBy.ToTalkUserRef(createdBy),
            Created = poll.Created,
            Title = poll.Title,
            IsAnonymous = poll.IsAnonymous,
            IsCompleted = poll.IsCompleted,
            IsPublished = poll.IsPublished,
            PublishDate = poll.PublishDate,
            IsMultiSelection = poll.IsMultiSelection,
            IsRevoteDisabled = poll.IsRevoteDisabled,
            Options = poll.Options.Select(option => option.ToTalkPollOption(votesByOptions, currentUser)).ToArray(),
            VotesCount = votes?.Length ?? 0
        };
    }

    /// <summary>
    /// Without vote data, VotesCount and each option's VotesCount and IsChosenByUser are left at
    /// their defaults.
    /// </summary>
    public static TalkPoll ToTalkPoll(this Poll poll, User? createdBy = null)
    {
        return new TalkPoll
        {
            Id = poll.Id,
            CreatedBy = poll.CreatedBy.ToTalkUserRef(createdBy),
            Created = poll.Created,
            Title = poll.Title,
            IsAnonymous = poll.IsAnonymous,
            IsCompleted = poll.IsCompleted,
            IsPublished = poll.IsPublished,
            PublishDate = poll.PublishDate,
            IsMultiSelection = poll.IsMultiSelection,
            IsRevoteDisabled = poll.IsRevoteDisabled,
            Options = poll.Options.Select(option => option.ToTalkPollOption()).ToArray(),
        };
    }

    public static TalkPoll ToTalkPoll(this Poll poll, User? createdBy, MaskingSettings? maskingSettings, string? domainTitle = null)
    {
        var talkPoll = poll.ToTalkPoll(createdBy);

        if (maskingSettings != null)
            talkPoll.MaskPersonalData(maskingSettings, domainTitle);

        return talkPoll;
    }

    public static TalkPollOption ToTalkPollOption(this PollOption option, IReadOnlyDictionary<string, IEnumerable<Vote>>? votesMap, UserInfo? currentUser)
    {
        // A null map or a missing option id gives zero votes. The chosen flag compares ids through
        // GetId and is false without a current user.
        var votes = votesMap != null && votesMap.TryGetValue(option.Id, out var v) ? v.ToArray() : [];

        return new TalkPollOption
        {
            Id = option.Id,
            Order = option.Order,
            IsCorrectAnswer = option.IsCorrectAnswer,
            Text = option.Text,
            VotesCount = votes.Length,
            IsChosenByUser = currentUser != null && votes.Any(x => x.User.GetId() == currentUser.GetId())
        };
    }

    public static TalkPollOption ToTalkPollOption(this PollOption option)
    {
        return new TalkPollOption
        {
            Id = option.Id,
            Text = option.Text,
            Order = option.Order,
            IsCorrectAnswer = option.IsCorrectAnswer
        };
    }
}
