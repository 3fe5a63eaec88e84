/*
 * Data-only message that adds a transcribe id to the domain and recording key.
 */
namespace TelnoVik.Talk.SpeechCore.Events;

public class TranscribeCompleteEvent
{
    public string DomainId { get; init; }
    public string RecordingKey { get; init; }
    public string TranscribeId { get; init; }
}
