/*
 * One track with display name, image and timed chunks, plus speaker data: channel index, optional
 * speaker index and id, diarization and rename flags, and an optional confidence.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;

public class TranscriptionTrack
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Image { get; set; } = string.Empty;
    public TranscriptionChunk[] Chunks { get; set; } = [];

    // Спикеры
    public int ChannelIndex { get; set; }
    public int? SpeakerIndex { get; set; }
    public string? SpeakerId { get; set; }
    public bool IsDiarized { get; set; }
    public bool IsRenamed { get; set; }
    public double? Confidence { get; set; }
}
