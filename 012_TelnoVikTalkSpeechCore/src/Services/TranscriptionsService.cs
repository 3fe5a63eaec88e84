/*
 * Stores Transcription records in a versioned repository and moves them through their states. On
 * delete it also removes the linked record from the speech service. Each create method inserts
 * with TryAdd and, if that fails, looks up the existing record for the recording. State changes go
 * through SetStatus, which refreshes LastActivityDate, and are then persisted. The polling queries
 * compare that date with a time span given by the caller. The version-aware lookups treat a
 * missing RecordingVersion as version 0.
 */
using Backyard.Data;
using Backyard.Data.Extensions;
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Entities;
using TelnoVik.Talk.SpeechCore.Extensions;
using TelnoVik.Talk.SpeechCoreClient;

namespace TelnoVik.Talk.SpeechCore.Services;

internal class TranscriptionsService : ITranscriptionService
{
    /// <summary>
    /// Non-fatal errors send the record back to WaitRecordingComplete for retries 1 through 10; the
    /// 11th moves it to Error.
    /// </summary>
    private const int MaxRetryCount = 10;

    private readonly ISpeechCoreClient _speechCoreClient;
    private readonly IVersionRepository<Transcription> _transcribeRepository;

    public TranscriptionsService(
        IVersionRepository<Transcription> transcribeRepository,
        ISpeechCoreClient speechCoreClient)
    {
        _transcribeRepository = transcribeRepository;
        _speechCoreClient = speechCoreClient;
    }

    /// <summary>
    /// The fallback lookup passes no version, so it returns the first record for the key regardless
    /// of version.
    /// </summary>
    public async Task<Transcription?> CreateTranscribe(string recordingKey, string domainId)
    {
        var transcribe = Transcription.Create(recordingKey, domainId);

        if (await _transcribeRepository.TryAdd(transcribe))
            return transcribe;

        return await GetTranscribeForRecord(recordingKey);
    }

    /// <summary>
    /// Creates a record that is already Complete and linked to its own speech record. If the insert
    /// fails, it looks up that exact version, where 0 also matches a null version.
    /// </summary>
    public async Task<Transcription?> CreateVersionTranscribe(string recordingKey, string domainId, int recordingVersion, string speechCoreKey)
    {
        var transcribe = Transcription.Create(recordingKey, domainId, recordingVersion, speechCoreKey);

        transcribe.SetStatus(TranscribeStatus.Complete);

        if (await _transcribeRepository.TryAdd(transcribe))
            return transcribe;

        return await GetTranscribeForRecord(recordingKey, recordingVersion);
    }

    /// <summary>
    /// Lets the caller choose the status, the highlights flag and the interface URL; SetStatus
    /// re-stamps LastActivityDate.
    /// </summary>
    public async Task<Transcription?> CreateTranscribe(string recordingKey, string domainId, string speechCoreKey,
        TranscribeStatus status, bool useShortSummaryWithHighlights, string webServiceInterfaceUrl)
    {
        var transcribe = Transcription.Create(recordingKey, domainId, speechCoreId: speechCoreKey);
        transcribe.SetStatus(status);
        transcribe.UseShortSummaryWithHighlights = useShortSummaryWithHighlights;
        transcribe.WebServiceInterfaceUrl = webServiceInterfaceUrl;

        if (await _transcribeRepository.TryAdd(transcribe))
            return transcribe;

        return await GetTranscribeForRecord(recordingKey);
    }

    /// <summary>
    /// Deletes the linked speech-service record first, then the local record, and returns false if
    /// nothing matched. If the remote delete throws, the local record is not deleted.
    /// </summary>
    public async Task<bool> DeleteTranscribe(string recordingKey, int recordingVersion)
    {
        var transcription = await GetTranscribeForRecord(recordingKey, recordingVersion);

        if (transcription == null)
            return false;

        if (!string.IsNullOrEmpty(transcription.SpeechCoreRecordId))
            await _speechCoreClient.DeleteRecordAsync(transcription.SpeechCoreRecordGuid);

        await _transcribeRepository.DeleteAsync(transcription);
        return true;
    }

    /// <summary>
    /// Loads every transcription for the requested keys in one query, then picks one per key and
    /// version, with null versions counted as 0. For example, a request for ("k", null) matches a
    /// stored record whose version is 0 or null. The result is keyed by recording key only.
    /// </summary>
    public async Task<IDictionary<string, Transcription?>> GetByRecordingKeys(IList<(string recordingKey, int? recordingVersion)> recordingKeyVersions)
    {
        var res = new Dictionary<string, Transcription?>();
        var allTranscriptions = await _transcribeRepository
            .GetAll().Where(x => recordingKeyVersions.Select(rk => rk.recordingKey).Contains(x.RecordingKey)).ToListAsync();
        // Several records with the same key and version collapse to the first one loaded.
        var transcriptionsGroup = allTranscriptions.GroupBy(x => (x.RecordingKey, x.RecordingVersion ?? 0)).ToDictionary(x => x.Key, x => x.FirstOrDefault());
        foreach (var (recordingKey, recordingVersion) in recordingKeyVersions)
        {
            transcriptionsGroup.TryGetValue((recordingKey, recordingVersion ?? 0), out var transcription);
            // If a key is requested twice with different versions, the first pair's match wins; an
            // unmatched key maps to null.
            res.TryAdd(recordingKey, transcription);
        }

        return res;
    }

    public async Task<List<Transcription>> GetByStatus(TranscribeStatus status)
    {
        return await _transcribeRepository.GetAll().Where(x => x.Status == status).ToListAsync();
    }

    public async Task<int> GetCountByStatus(TranscribeStatus status)
    {
        return await _transcribeRepository.GetAll().Where(x => x.Status == status).CountAsync();
    }

    /// <summary>
    /// Returns flagged records idle longer than pendingTimeout. For example, with a 10-minute
    /// timeout it picks records whose last activity was more than 10 minutes ago.
    /// </summary>
    public async Task<List<Transcription>> GetReadyToRecreateSummarization(TimeSpan pendingTimeout)
    {
        var renameDateLimit = DateTime.UtcNow - pendingTimeout;
        return await _transcribeRepository.GetAll().Where(x => x.PendingSummaryRecreation == true && x.LastActivityDate < renameDateLimit).ToListAsync();
    }

    /// <summary>
    /// Counts null and 0 as the same version on both sides of the comparison.
    /// </summary>
    public async Task<Transcription?> GetByRecordingKey(string recordingKey, int? recordingVersion)
    {
        return await _transcribeRepository.GetAll()
            .FirstOrDefaultAsync(x => x.RecordingKey == recordingKey && (x.RecordingVersion ?? 0) == (recordingVersion ?? 0));
    }

    public async Task<Transcription?> GetBySpeechCoreRecordId(string speechCoreRecordId)
    {
        return await _transcribeRepository.GetAll()
            .FirstOrDefaultAsync(x => x.SpeechCoreRecordId == speechCoreRecordId);
    }

    /// <summary>
    /// Returns TryUpdate's result; the in-memory status is Uploading even when that result is
    /// false.
    /// </summary>
    public async Task<bool> TryMarkAsUploading(Transcription transcription)
    {
        transcription.SetStatus(TranscribeStatus.Uploading);
        return await _transcribeRepository.TryUpdate(transcription);
    }

    /// <summary>
    /// Fatal errors go straight to Error. Otherwise RetryCount grows and the record is requeued
    /// until MaxRetryCount is exceeded; for example, RetryCount 10 becomes 11, which exceeds 10, so
    /// the status becomes Error. ErrorMessage is overwritten in both cases.
    /// </summary>
    public async Task MarkAsError(Transcription transcription, string errorMessage, bool isFatal = false)
    {
        if (isFatal)
            transcription.SetStatus(TranscribeStatus.Error);
        else
        {
            transcription.RetryCount++;
            transcription.SetStatus(transcription.RetryCount > MaxRetryCount ? TranscribeStatus.Error : TranscribeStatus.WaitRecordingComplete);
        }

        transcription.ErrorMessage = errorMessage;
        await _transcribeRepository.UpdateAsync(transcription);
    }

    public async Task MarkAsCancelled(Transcription transcription, string reason)
    {
        transcription.SetStatus(TranscribeStatus.Cancelled);
        transcription.ErrorMessage = reason;
        await _transcribeRepository.UpdateAsync(transcription);
    }

    /// <summary>
    /// Persists with TryUpdate and does not pass its result on to the caller.
    /// </summary>
    public async Task MarkAsCompleted(Transcription transcription, string webInterfaceUrl)
    {
        transcription.SetStatus(TranscribeStatus.Complete);
        transcription.WebServiceInterfaceUrl = webInterfaceUrl;

        await _transcribeRepository.TryUpdate(transcription);
    }

    /// <summary>
    /// Links the speech record id and resets the highlights flag before marking the record
    /// Processed.
    /// </summary>
    public async Task MarkAsProcessed(Transcription transcription, string speechCoreId)
    {
        transcription.UseShortSummaryWithHighlights = true;
        transcription.SpeechCoreRecordId = speechCoreId;
        transcription.SetStatus(TranscribeStatus.Processed);

        await _transcribeRepository.TryUpdate(transcription);
    }

    /// <summary>
    /// SetPendingSummaryRecreation also stamps LastActivityDate, which restarts the idle period
    /// that GetReadyToRecreateSummarization measures.
    /// </summary>
    public async Task MarkPendingSummaryRecreation(Transcription transcription, bool pendingSummaryRecreation)
    {
        transcription.SetPendingSummaryRecreation(pendingSummaryRecreation);
        await _transcribeRepository.TryUpdate(transcription);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the time check applies only to Uploading records. Every
    /// WaitRecordingComplete record is returned, as is every Uploading record idle longer than the
    /// limit.
    /// </summary>
    public async Task<List<Transcription>> GetReadyToTranscribe(TimeSpan uploadingTimeLimit)
    {
        var uploadingActivityDateLimit = DateTime.UtcNow - uploadingTimeLimit;
        return await _transcribeRepository.GetAll().Where(x =>
            x.Status == TranscribeStatus.WaitRecordingComplete ||
            x.Status == TranscribeStatus.Uploading && x.LastActivityDate < uploadingActivityDateLimit).ToListAsync();
    }

    /// <summary>
    /// Selects Processed or Complete records that have a speech record id and whose last activity
    /// is newer than the cutoff, that is, within the last ttl.
    /// </summary>
    public async Task<List<Transcription>> GetStuckProcessedTranscriptions(TimeSpan ttl)
    {
        var cutoff = DateTime.UtcNow - ttl;
        return await _transcribeRepository.GetAll()
            .Where(x => (x.Status == TranscribeStatus.Processed
                         || x.Status == TranscribeStatus.Complete)
                        && x.SpeechCoreRecordId != null
                        && x.LastActivityDate > cutoff)
            .ToListAsync();
    }

    /// <summary>
    /// Keeps one binding per SummaryType: an existing binding of the same type is removed and the
    /// new one is appended at the end. Throws if the id matches no record.
    /// </summary>
    public async Task AddOrReplaceSummaryBinding(string transcriptionId, SummaryBinding binding, CancellationToken cancellationToken)
    {
        var transcription = await _transcribeRepository.GetById(transcriptionId)
                            ?? throw new InvalidOperationException($"Transcription {transcriptionId} не найден — не на чем записать SummaryBinding.");

        var bindings = transcription.SummaryBindings ?? new List<SummaryBinding>();
        bindings.RemoveAll(b => b.SummaryType == binding.SummaryType);
        bindings.Add(binding);
        transcription.SummaryBindings = bindings;

        await _transcribeRepository.TryUpdate(transcription, cancellationToken);
    }

    /// <summary>
    /// With a null version it returns the first record for the key. With version 0 it matches
    /// records whose version is null or 0, and with any other value only an exact match.
    /// </summary>
    public async Task<Transcription?> GetTranscribeForRecord(string recordKey, int? recordingVersion = null)
    {
        var all = _transcribeRepository.GetAll().Where(x => x.RecordingKey == recordKey);
        if (recordingVersion != null)
        {
            if (recordingVersion == 0)
                all = all.Where(x => x.RecordingVersion == null || x.RecordingVersion == 0);
            else
                all = all.Where(x => x.RecordingVersion == recordingVersion.Value);
        }

        return await all.FirstOrDefaultAsync();
    }

    public async Task<List<Transcription>> GetAllForRecord(string recordingKey)
    {
        return await _transcribeRepository.GetAll().Where(x => x.RecordingKey == recordingKey).ToListAsync();
    }
}
