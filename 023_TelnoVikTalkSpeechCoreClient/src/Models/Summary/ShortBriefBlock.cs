namespace TelnoVik.Talk.SpeechCoreClient.Models.Summary;

/// <summary>
/// Таймкод — блок краткого конспекта (timestampSeconds, headline, text).
/// </summary>
public record ShortBriefBlock(int TimestampSeconds, string Headline, string Text);
