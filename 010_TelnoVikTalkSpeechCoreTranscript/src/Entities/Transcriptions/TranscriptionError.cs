/*
 * Holds an error message for one audio span, from AudioFrom to AudioTo.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public class TranscriptionError
{
    public TimeSpan AudioFrom { get; set; }
    public TimeSpan AudioTo { get; set; }

    public string ErrorMessage { get; set; } = string.Empty;
}
