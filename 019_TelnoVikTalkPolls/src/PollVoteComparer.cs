using TelnoVik.Talk.Polls.Models;

namespace TelnoVik.Talk.Polls;

/// <summary>
/// One vote per voter and poll: votes of the same voter in the same poll are equal.
/// </summary>
internal class PollVoteComparer : IEqualityComparer<Vote>
{
    public bool Equals(Vote? x, Vote? y) =>
        ReferenceEquals(x, y) || x != null && y != null && x.PollId == y.PollId && x.VotedUserId == y.VotedUserId;

    public int GetHashCode(Vote obj) => HashCode.Combine(obj.PollId, obj.VotedUserId);
}
