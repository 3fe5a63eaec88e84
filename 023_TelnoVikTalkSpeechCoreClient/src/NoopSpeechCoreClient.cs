/*
 * Implements ISpeechCoreClient without doing any work. Every method returns an already completed
 * task: null for single results, batch dictionaries and new ids, an empty array for array results,
 * and nothing for commands. No state is kept, so calls can come in any order and no argument is
 * ever read. Callers must handle null wherever the interface allows it, because no lookup, upload
 * or transcription ever yields a record.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCoreClient.Models.Summary;
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

using Transcript = TelnoVik.Talk.SpeechCoreClient.Models.Transcript.Transcript;

namespace TelnoVik.Talk.SpeechCoreClient;

public class NoopSpeechCoreClient : ISpeechCoreClient
{
    /// <summary>
    /// A null summary comes back for every id and type, so code that reads it must handle the
    /// missing case instead of expecting a default object.
    /// </summary>
    public Task<Summary?> GetSummary(Guid recordId, SummaryType type)
    {
        return Task.FromResult<Summary?>(null);
    }

    public Task DeleteRecordAsync(Guid recordId)
    {
        return Task.CompletedTask;
    }

    public Task DeleteMediaFileAsync(Guid recordId, string drive2Path)
    {
        return Task.CompletedTask;
    }

    public Task<Transcript[]> GetTranscripts(Guid[] recordIds)
    {
        return Task.FromResult(Array.Empty<Transcript>());
    }

    /// <summary>
    /// This batch overload gives null rather than an empty dictionary, unlike the
    /// IEnumerable&lt;Guid&gt; overload, which gives an empty array; callers of each need a
    /// different empty check.
    /// </summary>
    public Task<IDictionary<Guid, Summary>?> GetSummaryBatch(IEnumerable<(Guid, SummaryType)> request)
    {
        return Task.FromResult<IDictionary<Guid, Summary>?>(null);
    }

    public Task<Guid?> ImportTranscriptRecord(string name, Transcript transcript)
    {
        return Task.FromResult<Guid?>(null);
    }

    public Task EnableSummarization(Guid recordId, bool enableShortSummary, bool enableProtocol)
    {
        return Task.CompletedTask;
    }

    public Task RecreateSummarization(Guid recordId, bool enableShortSummary, bool enableProtocol)
    {
        return Task.CompletedTask;
    }

    public Task<Summary[]> GetSummaryBatch(IEnumerable<Guid> recordIds, SummaryType summaryType)
    {
        return Task.FromResult(Array.Empty<Summary>());
    }

    public Task<SummaryResult?> GetSummaryStatus(Guid recordId, SummaryType summaryType)
    {
        return Task.FromResult<SummaryResult?>(null);
    }

    public Task<TranscribingResult?> GetTranscribeStatus(Guid recordId)
    {
        return Task.FromResult<TranscribingResult?>(null);
    }

    /// <summary>
    /// The stream is neither read nor disposed here, so the caller still owns it and must dispose
    /// it.
    /// </summary>
    public Task<Guid?> Transcribe(Stream stream, string fileName)
    {
        return Task.FromResult<Guid?>(null);
    }

    /// <summary>
    /// Renaming gives null, so no updated transcript comes back for the caller to show.
    /// </summary>
    public Task<Transcript?> RenameDiarizedSpeaker(Guid recordId, Guid transcriptId, string trackId, string chunkId, string newUserName, string? newUserId, bool isRenamed)
    {
        return Task.FromResult<Transcript?>(null);
    }

    public Task ChangeChunkSummaryVisibility(Guid recordId, Guid summaryId, int chunkIndex, string userKey, bool isHidden, string? hideReason)
    {
        return Task.CompletedTask;
    }

    public Task ChangeSummaryVisibility(Guid recordId, Guid summaryId, string userKey, bool isHidden, string? hideReason)
    {
        return Task.CompletedTask;
    }

    public Task<Transcript?> GetTranscript(Guid recordId)
    {
        return Task.FromResult<Transcript?>(null);
    }
}
