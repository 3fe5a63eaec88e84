/*
 * Model holding a single summarization hidden status value.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

namespace TelnoVik.Talk.SpeechCore.Transcript.Models;

public class SummarizationHiddenStatus
{
    public RecordSummarizationHiddenStatus HiddenStatus { get; set; }
}
