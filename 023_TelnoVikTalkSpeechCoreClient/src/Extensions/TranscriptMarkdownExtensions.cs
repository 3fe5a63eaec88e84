/*
 * Renders a transcript as Markdown. Chunks from every track are merged and sorted by start time,
 * and each is written as a "[timecode] speaker: text" paragraph. Headlines from the optional short
 * summary are also sorted by timestamp and become "##" headings. Because both lists are ascending,
 * ToMarkdown walks the highlights with a single forward index while it loops over the chunks.
 * Paragraphs are separated by one blank line.
 */
#nullable enable
using System.Text;
using TelnoVik.Talk.SpeechCoreClient.Models.Summary;
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;

namespace TelnoVik.Talk.SpeechCoreClient.Extensions;

public static class TranscriptMarkdownExtensions
{
    public static string ToMarkdown(this Transcript transcript, Summary? shortSummary = null)
    {
        var highlights = GetHighlights(shortSummary);
        var chunks = GetChunks(transcript);
        // The last chunk has the latest start, so it alone decides the format. If the last chunk
        // starts at 1:02:05, every timecode uses h:mm:ss and a chunk at 5:10 prints as 0:05:10.
        // Otherwise timecodes use mm:ss, which shows no hours.
        var useHourFormat = chunks.Count > 0 && chunks[^1].StartTime.TotalHours >= 1;

        var markdown = new StringBuilder();
        var highlightIndex = 0;

        foreach (var chunk in chunks)
        {
            string? headline = null;
            // Every highlight at or before this chunk's start is consumed, but only the last one
            // is printed. With highlights at 10 s and 20 s and a first chunk at 30 s, only the 20
            // s headline appears. Highlights later than the last chunk are never printed.
            while (highlightIndex < highlights.Count &&
                   highlights[highlightIndex].Timestamp <= chunk.StartTime.TotalSeconds)
            {
                headline = highlights[highlightIndex].Headline;
                highlightIndex++;
            }

            if (headline != null)
                AppendElement(markdown, $"## {headline}");

            AppendElement(markdown, $"[{ToTimecode(chunk.StartTime, useHourFormat)}] {chunk.Speaker}: {chunk.Text}");
        }

        return markdown.ToString();
    }

    private static List<TranscriptChunk> GetChunks(Transcript transcript)
    {
        // Chunks with no start time or blank text are dropped. The speaker is the chunk name, then
        // the track's user name, and otherwise a numbered label that uses the track's 1-based
        // position.
        return (transcript.Tracks ?? [])
               .SelectMany((track, index) => (track.Chunks ?? [])
                                             .Where(chunk => chunk is { StartTime: not null } &&
                                                             !string.IsNullOrWhiteSpace(chunk.Transcript))
                                             .Select(chunk => new TranscriptChunk(chunk.StartTime!.Value,
                                                                                  chunk.Name ?? track.UserName ?? $"Участник {index + 1}",
                                                                                  chunk.Transcript!)))
               .OrderBy(chunk => chunk.StartTime)
               .ToList();
    }

    private static List<Highlight> GetHighlights(Summary? shortSummary)
    {
        var briefBlocks = shortSummary is not null
                              ? SummaryMarkdownExtensions.GetShortBrief(shortSummary)
                              : null;

        // A null result from GetShortBrief is treated as an empty list, so a transcript without
        // highlights still renders.
        briefBlocks ??= [];

        return briefBlocks
               .Where(block => !string.IsNullOrWhiteSpace(block.Headline))
               .Select(block => new Highlight(block.TimestampSeconds, block.Headline!))
               .OrderBy(highlight => highlight.Timestamp)
               .ToList();
    }

    private static void AppendElement(StringBuilder markdown, string element)
    {
        // No separator goes before the first element, so the output never starts with blank lines.
        if (markdown.Length > 0)
        {
            markdown.AppendLine();
            markdown.AppendLine();
        }

        markdown.Append(element);
    }

    private static string ToTimecode(TimeSpan value, bool useHourFormat)
    {
        return useHourFormat
                   ? value.ToString(@"h\:mm\:ss")
                   : value.ToString(@"mm\:ss");
    }

    private sealed record TranscriptChunk(TimeSpan StartTime, string Speaker, string Text);

    private sealed record Highlight(int Timestamp, string Headline);
}
