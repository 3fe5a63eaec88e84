namespace TelnoVik.Talk.SpeechCore.Api.Models.Summarization;

/// <summary>
/// A finished summary (short summary or protocol) of a conference recording as shown to clients.
/// </summary>
public class TalkSummaryV2Result
{
    public Guid SummaryId { get; set; }
    public string? Text { get; set; }
}
