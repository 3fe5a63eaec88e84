/*
 * Polymorphic base for the entries of a record's processing pipeline, holding the retry flag and
 * count, status and timestamps that every concrete step persists.
 */
using System;
using MongoDB.Bson.Serialization.Attributes;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

/// <summary>
/// RootClass makes the driver write a discriminator for each stored step, so a pipeline entry
/// reloads as its concrete subclass; a new subclass must be listed here or get a registered class
/// map before documents containing it are read.
/// </summary>
[BsonDiscriminator(RootClass = true)]
[BsonKnownTypes(typeof(SummarizationProtocolProcessingStep), typeof(SummarizationShortProcessingStep), typeof(SummarizationShortWithHighlightsProcessingStep))]
public abstract class ProcessingStep
{
    public Guid? TaskId { get; set; }
    public bool ShouldRetry { get; set; }
    public int RetriesCount { get; set; }
    public ProcessingStepStatus Status { get; set; }
    public DateTime RequestedAt { get; set; }
    public DateTime? StartedAt { get; set; }
    public DateTime? FinishedAt { get; set; }
}
