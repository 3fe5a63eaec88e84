using TelnoVik.Talk.ConferencesHistory.Entities;

namespace TelnoVik.Talk.ConferencesHistory.Services;

public interface IConferencesHistoryService
{
    /// <summary>
    /// The room's latest conference, or a new one when the room has none. With startIfEnded, an
    /// ended latest conference does not count and a new one is started.
    /// </summary>
    Task<ConferenceHistory> GetOrAddCurrentConference(string domainId, string roomName, bool startIfEnded = false);
}
