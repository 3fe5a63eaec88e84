/*
 * One summary fragment: position-based Id, start offset in whole seconds, text, type, version and
 * optional hidden status.
 */
namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

public class SummaryChunk
{
    public string? Id { get; set; }

    public int Timestamp { get; set; }

    public string? Text { get; set; }

    public string? Type { get; set; }

    public int Version { get; set; }

    public SummaryHiddenStatus? HiddenStatus { get; set; }
}
