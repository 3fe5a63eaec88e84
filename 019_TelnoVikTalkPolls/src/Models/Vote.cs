/*
 * One user's choice of options in a poll, built through Create. A private parameterless
 * constructor is kept for BSON deserialization, and an internal overload also sets the Id.
 */
using System;

using Backyard.Data;

using JetBrains.Annotations;

using TelnoVik.Talk.Common.Attributes;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Polls.Models;

public class Vote : IHasPrimaryKey<string>
{
    [UsedAsBsonConstructor]
    private Vote()
    {
    }

    private Vote(string pollId, string domainId, string[] optionIds, UserInfo user)
    {
        PollId = pollId;
        DomainId = domainId;
        OptionIds = optionIds;
        // The null check throws before VotedUserId reads properties of user.
        User = user ?? throw new ArgumentNullException(nameof(user));
        Created = DateTime.UtcNow;
        // Anonymous users are keyed by AnonymousId and others by UserId. This value plus PollId
        // forms VoteMap's unique index, so a poll holds one vote document per key.
        VotedUserId = user.IsAnonymous ? user.AnonymousId : user.UserId;
    }

    internal Vote(string id, string pollId, string domainId, string[] optionIds, UserInfo user)
        : this(pollId, domainId, optionIds, user) => Id = id;

    public DateTime Created { get; private set; }
    public string VotedUserId { get; private set; }
    public string DomainId { get; private set; }
    public string[] OptionIds { get; private set; } = Array.Empty<string>();
    public string PollId { get; private set; }
    public UserInfo User { get; private set; }
    public string Id { get; private set; }

    [PublicAPI]
    public static Vote Create(string pollId, string domainId, string[] optionIds, UserInfo user) => new(pollId, domainId, optionIds, user);
}
