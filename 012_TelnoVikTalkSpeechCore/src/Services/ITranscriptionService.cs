/*
 * Declares the asynchronous contract for creating, finding and changing the state of Transcription
 * records tied to a recording key and an optional recording version. Lookups select by key,
 * status, external speech-core id or time limits. The Mark methods move a given transcription to
 * the completed, error, cancelled, processed or uploading state.
 */
using TelnoVik.Talk.SpeechCore.Entities;

namespace TelnoVik.Talk.SpeechCore.Services;

public interface ITranscriptionService
{
    Task<Transcription> CreateTranscribe(string recordingKey, string domainId);

    Task<Transcription> CreateTranscribe(
        string recordingKey,
        string domainId,
        string speechCoreKey,
        TranscribeStatus status,
        bool useShortSummaryWithHighlights,
        string webServiceInterfaceUrl);

    Task<Transcription> CreateVersionTranscribe(
        string recordingKey,
        string domainId,
        int recordingVersion,
        string speechCoreKey);
    Task<bool> DeleteTranscribe(string recordingKey, int recordingVersion);
    /// <summary>
    /// Each pair may leave the version null; results come back as a dictionary keyed by string
    /// rather than as a list.
    /// </summary>
    Task<IDictionary<string, Transcription>> GetByRecordingKeys(IList<(string recordingKey, int? recordingVersion)> recordingKeyVersion);
    Task<List<Transcription>> GetByStatus(TranscribeStatus status);
    Task<int> GetCountByStatus(TranscribeStatus status);
    /// <summary>
    /// Each of these three methods takes a TimeSpan as its time limit for choosing transcriptions.
    /// </summary>
    Task<List<Transcription>> GetReadyToRecreateSummarization(TimeSpan pendingTimeout);
    Task<List<Transcription>> GetReadyToTranscribe(TimeSpan uploadingTimeLimit);
    Task<List<Transcription>> GetStuckProcessedTranscriptions(TimeSpan ttl);
    Task<Transcription> GetByRecordingKey(string recordingKey, int? version);
    Task<Transcription> GetBySpeechCoreRecordId(string speechCoreRecordId);
    Task<Transcription> GetTranscribeForRecord(string recordKey, int? recordingVersion = null);

    Task<List<Transcription>> GetAllForRecord(string recordingKey);
    Task MarkAsCompleted(Transcription transcription, string webInterfaceUrl);
    /// <summary>
    /// isFatal defaults to false, so callers that omit it report a non-fatal error.
    /// </summary>
    Task MarkAsError(Transcription transcription, string errorMessage, bool isFatal = false);
    Task MarkAsCancelled(Transcription transcription, string reason);
    Task MarkAsProcessed(Transcription transcription, string speechCoreId);

    Task MarkPendingSummaryRecreation(Transcription transcription, bool pendingSummaryRecreation);
    /// <summary>
    /// Unlike the other Mark methods, this one returns a bool that callers can branch on.
    /// </summary>
    Task<bool> TryMarkAsUploading(Transcription transcription);

    /// <summary>
    /// Only this method takes a CancellationToken, so only this call can be cancelled by the
    /// caller.
    /// </summary>
    Task AddOrReplaceSummaryBinding(string transcriptionId, SummaryBinding binding, CancellationToken cancellationToken);
}
