/*
 * Derives the key used to look up a conference's messenger link.
 */
using TelnoVik.Talk.ConferencesHistory.Entities;
using TelnoVik.Talk.ExternalMessengerLinks.Entities;

namespace TelnoVik.Talk.ExternalMessengerLinks.Extensions;

public static class ConferenceHistoryExtension
{
    public static ExternalMessengerSource GetMessengerLinkRef(this ConferenceHistory conference)
    {
        // MeetId wins when present, giving a Meeting source; only a conference without one falls
        // back to its own Key as a Conference source.
        if (conference.MeetId != null)
            return new ExternalMessengerSource(ExternalMessengerSourceType.Meeting, conference.MeetId);

        return new ExternalMessengerSource(ExternalMessengerSourceType.Conference, conference.Key);
    }
}
