/*
 * Conference link data that adds a start and optional end time, participants, content items and a
 * session-hall flag to the shared link fields.
 */
using TelnoVik.Talk.ConferencesHistory.Entities;
using TelnoVik.Talk.Users.Api.Models;

namespace TelnoVik.Talk.Resources.Api;

public record TalkConferenceLinkInfo : TalkResourceLinkInfo
{
    public TalkConferenceLinkInfo()
    {
        // Empty arrays keep Participants and Content non-null when an initializer leaves them out.
        Participants = [];
        Content = [];
    }

    public DateTime StartTime { get; init; }
    public DateTime? EndTime { get; init; }
    public TalkUserRef[] Participants { get; init; }
    public ConferenceContent[] Content { get; init; }
    public bool HasSessionHalls { get; init; }
}
