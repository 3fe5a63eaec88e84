/*
 * One piece of a stored summary: a type string, a version, its text result, its own hidden status
 * and an optional time range. Result and HiddenStatus start as null even though their types are
 * non-nullable.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

public class RecordSummaryChunk
{
    public string Type { get; set; } = null!;
    public int Version { get; set; }
    public RecordSummaryAlternative Result { get; set; } = null!;
    public RecordSummarizationHiddenStatus HiddenStatus { get; set; } = null!;
    public TimeSpan? StartTime { get; set; }
    public TimeSpan? EndTime { get; set; }
}
