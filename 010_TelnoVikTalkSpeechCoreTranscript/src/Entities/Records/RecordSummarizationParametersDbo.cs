/*
 * Stored summary request of a record: whether a summary is wanted, an optional summary type and an
 * optional creation time.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordSummarizationParametersDbo
{
    public bool RequiresSummary { get; set; }
    public SummaryType? Type { get; set; }
    public DateTime? CreatedAt { get; set; }
}
