using TelnoVik.Talk.Recordings.Domain;

namespace TelnoVik.Talk.Recordings.Services;

public interface IRecordingsService
{
    /// <summary>
    /// Null when the domain has no recording with this key, or only a removed one and includeRemoved is false.
    /// </summary>
    Task<ConferenceRecording?> GetByKey(string domainId, string key, bool includeRemoved);
}
