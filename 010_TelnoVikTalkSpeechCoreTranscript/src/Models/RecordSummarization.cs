/*
 * Model describing one record's summarization. The record id is required, while the summary id,
 * task id, status and creation time are nullable and may be absent.
 */
using System.ComponentModel.DataAnnotations;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

namespace TelnoVik.Talk.SpeechCore.Transcript.Models;

public class RecordSummarization
{
    [Required]
    public Guid RecordId { get; set; }

    public Guid? SummaryId { get; set; }

    public Guid? SummarizationTaskId { get; set; }

    public ProcessingStepStatus? Status { get; set; }

    public DateTime? SummarizationCreatedAt { get; set; }

    /// <summary>
    /// Chunks is declared non-null but has no default, so whoever builds the model must set it.
    /// </summary>
    public RecordSummaryChunk[] Chunks { get; set; } = null!;

    public RecordSummarizationHiddenStatus HiddenStatus { get; set; }
}
