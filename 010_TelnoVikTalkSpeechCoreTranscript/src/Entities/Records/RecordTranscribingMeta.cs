/*
 * Record-level transcription state: status, start and optional finish time, an optional
 * expected-finish wrapper, an optional error and the optional id of the long-running
 * speech-to-text task.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordTranscribingMeta
{
    public RecordTranscribingStatus Status { get; set; }

    public DateTime StartedAt { get; set; }
    public DateTime? FinishedAt { get; set; }

    public RecordTranscribingWaitingStatus? WaitingStatus { get; set; }

    public RecordTranscribingError? Error { get; set; }
    public Guid? SpeechToTextLongRunningTaskId { get; set; }
}
