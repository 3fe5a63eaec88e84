/*
 * Declares client operations on speech records keyed by Guid. They cover sending audio for
 * transcription or importing a transcript, reading transcripts and their status, and renaming
 * diarized speakers. They also enable, recreate, read and hide summaries or single summary chunks,
 * and delete records or media files.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCoreClient.Models.Summary;
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

namespace TelnoVik.Talk.SpeechCoreClient;

public interface ISpeechCoreClient
{
    Task ChangeChunkSummaryVisibility(Guid recordId, Guid summaryId, int chunkIndex, string userKey, bool isHidden, string hideReason);
    Task ChangeSummaryVisibility(Guid recordId, Guid summaryId, string userKey, bool isHidden, string hideReason);
    Task DeleteMediaFileAsync(Guid recordId, string drive2Path);
    Task DeleteRecordAsync(Guid recordId);
    Task EnableSummarization(Guid recordId, bool enableShortSummary, bool enableProtocol);
    Task RecreateSummarization(Guid recordId, bool enableShortSummary, bool enableProtocol);
    Task<Summary?> GetSummary(Guid recordId, SummaryType type);
    /// <summary>
    /// This overload takes one summary type for many records and returns an array with nullable
    /// entries. The next overload takes record and type pairs and returns a dictionary keyed by
    /// record id.
    /// </summary>
    Task<Summary?[]> GetSummaryBatch(IEnumerable<Guid> recordIds, SummaryType summaryType);
    Task<IDictionary<Guid, Summary>> GetSummaryBatch(IEnumerable<(Guid recordId, SummaryType summaryType)> request);
    Task<SummaryResult?> GetSummaryStatus(Guid recordId, SummaryType summaryType);
    Task<TranscribingResult?> GetTranscribeStatus(Guid recordId);
    Task<Transcript?> GetTranscript(Guid recordId);
    Task<Transcript?[]> GetTranscripts(Guid[] recordIds);
    Task<Guid?> ImportTranscriptRecord(string? name, Transcript transcript);
    Task<Transcript?> RenameDiarizedSpeaker(Guid recordId, Guid transcriptId, string trackId, string chunkId, string newUserName, string newUserId, bool isRenamed);
    Task<Guid?> Transcribe(Stream stream, string fileName);
}
