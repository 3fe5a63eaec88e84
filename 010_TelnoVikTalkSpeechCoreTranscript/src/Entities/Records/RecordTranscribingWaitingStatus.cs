/*
 * Wraps one expected finish time, held as the optional WaitingStatus of RecordTranscribingMeta.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

public class RecordTranscribingWaitingStatus
{
    public DateTime ExpectedFinishedAt { get; set; }
}
