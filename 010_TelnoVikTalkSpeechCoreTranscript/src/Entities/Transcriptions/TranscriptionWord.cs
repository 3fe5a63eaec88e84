/*
 * One recognized word with optional start and end times and an optional confidence; the text
 * defaults to empty.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public class TranscriptionWord
{
    public TimeSpan? StartTime { get; set; }
    public TimeSpan? EndTime { get; set; }

    public string Word { get; set; } = string.Empty;
    public double? Confidence { get; set; }
}
