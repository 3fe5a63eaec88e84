/*
 * Stored summary of a record, keyed by a string Id and also identified by SummaryId and
 * SummarizationTaskId.
 */
using System;
using Backyard.Data;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

public class RecordingSummarizationResult : IHasPrimaryKey<string>
{
    public string Id { get; set; } = null!;

    public Guid RecordId { get; set; }

    public Guid SummaryId { get; set; }
    public Guid SummarizationTaskId { get; set; }
    public DateTime SummarizationCreatedAt { get; set; }

    /// <summary>
    /// Chunks sit in a plain array with no id of their own; each one carries its own hidden status
    /// next to the whole-summary one below.
    /// </summary>
    public RecordSummaryChunk[] Chunks { get; set; } = [];

    public RecordSummarizationHiddenStatus HiddenStatus { get; set; } = null!;

    public DateTime UpdatedAt { get; set; }
}
