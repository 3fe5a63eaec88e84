/*
 * Client-side view of a record summarization, filled from a RecordSummarization DTO by the
 * internal constructor. That constructor copies the ids, converts each chunk, maps the processing
 * status, and flattens the record-level hidden status into top-level properties. The parameterless
 * constructor leaves every property at its default.
 */
using TelnoVik.Talk.SpeechCore.Transcript;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Models;

namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public class Summary
{
    internal Summary()
    {
    }

    internal Summary(RecordSummarization summarizationDto)
    {
        RecordId = summarizationDto.RecordId;
        SummaryId = summarizationDto.SummaryId;
        // Chunks stays null when the DTO has none. Id is the zero-based position, so the third
        // chunk gets "2". Timestamp truncates the start to whole seconds (90.7 s gives 90), and a
        // missing start gives 0.
        Chunks = summarizationDto.Chunks?
            .Select((x, n) => new SummaryChunk
            {
                Id = n.ToString(),
                Timestamp = (int)(x.StartTime?.TotalSeconds ?? 0),
                Text = x.Result.Summary,
                Type = x.Type ?? string.Empty,
                Version = x.Version,
                HiddenStatus = x.HiddenStatus == null ? null : new SummaryHiddenStatus(x.HiddenStatus),
            })
            .ToArray();
        // A missing status is treated as Failed, and Pending is reported as InProgress; any other
        // status value throws.
        Status = (summarizationDto.Status ?? ProcessingStepStatus.Failed) switch
        {
            ProcessingStepStatus.Success => SummaryStatus.Success,
            ProcessingStepStatus.InProgress => SummaryStatus.InProgress,
            ProcessingStepStatus.Failed => SummaryStatus.Failed,
            ProcessingStepStatus.Pending => SummaryStatus.InProgress,
            _ => throw new ArgumentOutOfRangeException()
        };

        // Without a hidden status the summary counts as visible, and the who, when and why fields
        // stay null.
        Hidden = summarizationDto.HiddenStatus?.IsHidden ?? false;
        HiddenAt = summarizationDto.HiddenStatus?.HiddenAt;
        HiddenBy = summarizationDto.HiddenStatus?.HiddenBy;
        HiddenReason = summarizationDto.HiddenStatus?.HiddenReason;
    }

    public Guid RecordId { get; set; }

    public Guid? SummaryId { get; set; }

    public SummaryStatus? Status { get; set; }

    public SummaryChunk[]? Chunks { get; set; }

    public bool Hidden { get; set; }

    public string? HiddenReason { get; set; }

    public DateTime? HiddenAt { get; set; }

    public string? HiddenBy { get; set; }
}
