/*
 * Timed segment of a track together with its candidate readings, identified by a string Id and
 * carrying its own optional Name and SpeakerId besides those of its track.
 */
using System;

namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public class TranscriptionChunk
{
    public string Id { get; set; } = string.Empty;

    public TimeSpan? StartTime { get; set; }
    public TimeSpan? EndTime { get; set; }

    public TranscriptionAlternative[] Alternatives { get; set; } = [];

    public string? Name { get; set; }
    public string? SpeakerId { get; set; }
}
