/*
 * Persistent record that links a recording, by key and optional version, to its speech-processing
 * record, and tracks status, retries, errors and summary bindings. Create starts each record in
 * WaitRecordingComplete with highlights-style short summaries enabled. SetStatus and
 * SetPendingSummaryRecreation stamp LastActivityDate, and the service's time-based queries measure
 * against that date. Version starts at zero for the versioned repository.
 */
using Backyard.Data;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.SpeechCore.Entities;

public class Transcription : IHasVersion<string>, IHasPrimaryKey<string>, IDomainEntity
{
    /// <summary>
    /// Returns Guid.Empty when no id is stored; a stored value that is not a valid Guid makes
    /// Guid.Parse throw.
    /// </summary>
    public Guid SpeechCoreRecordGuid => SpeechCoreRecordId != null ? Guid.Parse(SpeechCoreRecordId) : Guid.Empty;
    public string DomainId { get; set; } = null!;
    public string? ErrorMessage { get; internal set; }
    /// <summary>
    /// Assigned on insert by the string ObjectId generator configured in TranscriptionMap.
    /// </summary>
    public string? Id { get; private set; }
    public DateTime? LastActivityDate { get; private set; }
    public bool? PendingSummaryRecreation { get; set; }
    public List<SummaryBinding>? SummaryBindings { get; set; }
    public string RecordingKey { get; internal set; } = null!;
    public int? RecordingVersion { get; internal set; }
    public int RetryCount { get; internal set; }
    public string SpeechCoreRecordId { get; internal set; } = null!;
    public TranscribeStatus Status { get; internal set; }
    public bool UseShortSummaryWithHighlights { get; set; }
    public long Version { get; set; }
    public string? WebServiceInterfaceUrl { get; internal set; }

    /// <summary>
    /// Callers such as the service override the status after creation when a record starts in
    /// another state.
    /// </summary>
    public static Transcription Create(string recordingKey, string domainId,
        int? recordingVersion = null, string? speechCoreId = null)
    {
        return new Transcription
        {
            RecordingKey = recordingKey,
            RecordingVersion = recordingVersion,
            Status = TranscribeStatus.WaitRecordingComplete,
            Version = 0,
            LastActivityDate = DateTime.UtcNow,
            DomainId = domainId,
            UseShortSummaryWithHighlights = true,
            SpeechCoreRecordId = speechCoreId
        };
    }

    /// <summary>
    /// Clearing the flag also sets UseShortSummaryWithHighlights back to true, so
    /// GetShortSummaryType then picks ShortWithHighlights.
    /// </summary>
    public void SetPendingSummaryRecreation(bool pendingSummaryRecreation)
    {
        if (!pendingSummaryRecreation)
            UseShortSummaryWithHighlights = true;
        PendingSummaryRecreation = pendingSummaryRecreation;
        LastActivityDate = DateTime.UtcNow;
    }

    /// <summary>
    /// Each status change refreshes LastActivityDate, which GetReadyToTranscribe and
    /// GetStuckProcessedTranscriptions compare against their cutoffs.
    /// </summary>
    public void SetStatus(TranscribeStatus newStatus)
    {
        Status = newStatus;
        LastActivityDate = DateTime.UtcNow;
    }

    /// <summary>
    /// Unlike Create, this leaves UseShortSummaryWithHighlights false and lets tests set the status
    /// and version directly.
    /// </summary>
    internal static Transcription CreateForTests(string recordingKey, string domainId,
        TranscribeStatus status = TranscribeStatus.WaitRecordingComplete, long version = 1,
        string? speechCoreRecordId = null, int? recordingVersion = null)
    {
        return new Transcription
        {
            RecordingKey = recordingKey,
            RecordingVersion = recordingVersion,
            Status = status,
            Version = version,
            SpeechCoreRecordId = speechCoreRecordId,
            LastActivityDate = DateTime.UtcNow,
            DomainId = domainId
        };
    }
}
