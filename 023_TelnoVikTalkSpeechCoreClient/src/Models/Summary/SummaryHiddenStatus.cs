/*
 * Says whether a summary chunk is hidden, and by whom, when and why. The public constructor copies
 * these four values from the summarization entity's hidden status; the internal one leaves
 * defaults.
 */
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;

namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public class SummaryHiddenStatus
{
    internal SummaryHiddenStatus()
    {
    }

    public SummaryHiddenStatus(RecordSummarizationHiddenStatus hiddenStatus)
    {
        IsHidden = hiddenStatus.IsHidden;
        HiddenBy = hiddenStatus.HiddenBy;
        HiddenAt = hiddenStatus.HiddenAt;
        HiddenReason = hiddenStatus.HiddenReason;
    }

    public bool IsHidden { get; set; }

    public string? HiddenBy { get; set; }

    public DateTime? HiddenAt { get; set; }

    public string? HiddenReason { get; set; }
}
