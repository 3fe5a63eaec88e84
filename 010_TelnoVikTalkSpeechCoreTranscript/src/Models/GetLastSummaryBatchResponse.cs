/*
 * Response that carries a batch of record summarizations. The array defaults to empty rather than
 * null.
 */
namespace TelnoVik.Talk.SpeechCore.Transcript.Models;

public class GetLastSummaryBatchResponse
{
    public RecordSummarization[] Summaries { get; set; } = Array.Empty<RecordSummarization>();
}
