/*
 * Processing state of a summary: running, succeeded or failed.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public enum SummaryStatus
{
    InProgress,
    Success,
    Failed
}
