/*
 * Data-only message with two string properties, each settable only during object initialization,
 * then read-only.
 */
namespace TelnoVik.Talk.SpeechCore.Events;

public class SummaryRecreateEvent
{
    public string DomainId { get; init; }
    public string RecordingKey { get; init; }
}
