/*
 * Record-level summarization state: summary task id, retry flag and count, status, start and
 * optional finish time, and an optional error. Unlike ProcessingStep, the task id and start time
 * are not nullable.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordSummarizationMeta
{
    public Guid SummaryTaskId { get; set; }
    public bool ShouldRetry { get; set; }
    public int RetriesCount { get; set; }
    public DateTime StartedAt { get; set; }
    public DateTime? FinishedAt { get; set; }
    public ProcessingStepStatus Status { get; set; }
    public RecordSummarizationError? Error { get; set; }
}
