/*
 * Note link data with a required creator, an optional nested latest link and a participants-access
 * flag.
 */
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Resources.Api;

public record TalkNoteLinkInfo : TalkResourceLinkInfo
{
    public required TalkUser CreatedBy { get; init; }

    public TalkResourceLinkInfo? LatestLink { get; init; }

    public bool ParticipantsAccessEnabled { get; init; }
}
