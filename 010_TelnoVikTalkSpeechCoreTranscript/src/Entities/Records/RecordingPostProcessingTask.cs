/*
 * Root document for one record's post-processing: the file, the ordered pipeline of polymorphic
 * steps, transcribing and summarization state, the summary request, a soft-delete flag and an
 * update time.
 */
using System;
using System.Collections.Generic;
using Backyard.Data;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordingPostProcessingTask : IHasPrimaryKey<string>
{
    /// <summary>
    /// String storage key, kept apart from the Guid RecordId that the repository methods take.
    /// </summary>
    public string Id { get; set; } = null!;

    public Guid RecordId { get; set; }

    public string Name { get; set; } = string.Empty;

    public bool IsPreTranscribed { get; set; }

    public RecordFile File { get; set; } = null!;

    /// <summary>
    /// Each element keeps its concrete subclass through the ProcessingStep discriminator; the list
    /// starts empty rather than null.
    /// </summary>
    public List<ProcessingStep> ProcessingPipeline { get; set; } = [];

    public Guid AuthorPortalUserId { get; set; }
    public DateTime RecordCreatedAt { get; set; }

    public RecordTranscribingMeta? TranscribingMeta { get; set; }
    public RecordSummarizationMeta? SummarizationMeta { get; set; }
    public RecordSummarizationParametersDbo? SummarizationParameters { get; set; }

    public bool IsDeleted { get; set; }

    public DateTime UpdatedAt { get; set; }
}
