/*
 * Message reporting that a summary of a given type finished for a speech record, with its step
 * status.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;

namespace TelnoVik.Talk.SpeechCore.Events;

public class SummaryFinishedEvent
{
    public Guid SpeechCoreRecordId { get; set; }
    public SummaryType SummaryType { get; set; }
    public ProcessingStepStatus Status { get; set; }
}
