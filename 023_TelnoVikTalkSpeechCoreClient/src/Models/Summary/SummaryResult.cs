/*
 * Init-only status of a summarization step; Error is filled only for Failed.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public class SummaryResult
{
    public SummaryStatus Status { get; init; }

    public DateTime? StartedAt { get; init; }

    public string? Error { get; init; }
}
