/*
 * Implements ITranscriptionService with no storage and no side effects. Create methods return a
 * fresh empty Transcription. List and dictionary queries return new empty collections. Single-item
 * lookups return null. Counts are zero, and delete and TryMarkAsUploading report false. The Mark
 * and AddOrReplace methods complete at once. Because GetTranscribeForRecord yields null,
 * BaseSpeechcoreExportService.ExportByRecordingKey fails its GUID check with this service, logs a
 * warning and returns null for any recording it finds.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using TelnoVik.Talk.SpeechCore.Entities;

namespace TelnoVik.Talk.SpeechCore.Services;

public class NoopTranscriptionService : ITranscriptionService
{
    public Task<Transcription> CreateTranscribe(string recordingKey, string domainId)
    {
        // The caller gets a new default Transcription rather than null, so code that reads its
        // properties keeps running.
        return Task.FromResult(new Transcription());
    }

    public Task<Transcription> CreateTranscribe(string recordingKey, string domainId,
                                                string? speechCoreKey, TranscribeStatus status,
                                                bool useShortSummaryWithHighlights, string? webServiceInterfaceUrl)
    {
        return Task.FromResult(new Transcription());
    }

    public Task<Transcription> CreateVersionTranscribe(string recordingKey, string domainId, int recordingVersion, string? speechCoreKey)
    {
        return Task.FromResult(new Transcription());
    }

    public Task<bool> DeleteTranscribe(string recordingKey, int recordingVersion)
    {
        // False signals that nothing was deleted.
        return Task.FromResult(false);
    }

    public Task<IDictionary<string, Transcription>> GetByRecordingKeys(IList<(string, int?)> recordingKeyVersion)
    {
        // A new empty dictionary is built on each call, so callers may change it without affecting
        // later calls.
        return Task.FromResult<IDictionary<string, Transcription>>(new Dictionary<string, Transcription>());
    }

    public Task<List<Transcription>> GetAllForRecord(string recordingKey)
    {
        return Task.FromResult(new List<Transcription>());
    }

    public Task<List<Transcription>> GetByStatus(TranscribeStatus status)
    {
        return Task.FromResult(new List<Transcription>());
    }

    public Task<int> GetCountByStatus(TranscribeStatus status)
    {
        return Task.FromResult(0);
    }

    public Task<List<Transcription>> GetReadyToRecreateSummarization(TimeSpan pendingTimeout)
    {
        return Task.FromResult(new List<Transcription>());
    }

    public Task<List<Transcription>> GetReadyToTranscribe(TimeSpan uploadingTimeLimit)
    {
        return Task.FromResult(new List<Transcription>());
    }

    public Task<List<Transcription>> GetStuckProcessedTranscriptions(TimeSpan ttl)
    {
        return Task.FromResult(new List<Transcription>());
    }

    public Task<Transcription?> GetByRecordingKey(string recordingKey, int? version)
    {
        return Task.FromResult<Transcription?>(null);
    }

    public Task<Transcription?> GetBySpeechCoreRecordId(string speechCoreRecordId)
    {
        return Task.FromResult<Transcription?>(null);
    }

    public Task<Transcription?> GetTranscribeForRecord(string recordKey, int? recordingVersion = null)
    {
        // Null here drives the export path into its "not ready" branch.
        return Task.FromResult<Transcription?>(null);
    }

    public Task MarkAsCompleted(Transcription transcription, string? webInterfaceUrl)
    {
        return Task.CompletedTask;
    }

    public Task MarkAsError(Transcription transcription, string errorMessage, bool isFatal = false)
    {
        return Task.CompletedTask;
    }

    public Task MarkAsCancelled(Transcription transcription, string reason)
    {
        return Task.CompletedTask;
    }

    public Task MarkAsProcessed(Transcription transcription, string speechCoreId)
    {
        return Task.CompletedTask;
    }

    public Task MarkPendingSummaryRecreation(Transcription transcription, bool pendingSummaryRecreation)
    {
        return Task.CompletedTask;
    }

    public Task<bool> TryMarkAsUploading(Transcription transcription)
    {
        // The uploading claim always fails, so a caller that relies on this flag never moves a
        // transcription into upload.
        return Task.FromResult(false);
    }

    public Task AddOrReplaceSummaryBinding(string transcriptionId, SummaryBinding binding, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }
}
