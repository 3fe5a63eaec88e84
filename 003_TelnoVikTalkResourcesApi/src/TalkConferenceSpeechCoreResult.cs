/*
 * Mutable holder for two optional summarization results and an optional duration of a conference.
 */
using TelnoVik.Talk.SpeechCore.Api.Models.Summarization;

namespace TelnoVik.Talk.Resources.Api;

public class TalkConferenceSpeechCoreResult
{
    public TalkSummaryV2Result? ShortSummaryV2 { get; set; }
    public TalkSummaryV2Result? ProtocolV2 { get; set; }

    public int? Duration { get; set; }
}
