/*
 * Turns a Summary's chunks into one Markdown string. ToMarkdown walks the chunks in order and
 * picks a renderer by chunk type. Each renderer deserializes the chunk's JSON text and appends
 * headings, paragraphs, topic lines and task bullets to one shared StringBuilder. Every piece is
 * appended after AddNewLineIfNeed, which puts a Markdown hard break between pieces but never
 * before the first. Protocol chunks may hold topic content either as strings or as string arrays,
 * so their parsing tries one shape and then the other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.SpeechCoreClient.Models.Summary;

namespace TelnoVik.Talk.SpeechCoreClient.Extensions;

public static class SummaryExtensions
{
    public static string ToMarkdown(this Summary summary)
    {
        // A summary with no chunks gives an empty string rather than an exception.
        if (summary.Chunks == null)
            return string.Empty;

        var result = new StringBuilder();

        foreach (var chunk in summary.Chunks)
        {
            // Type lookup uses the default string comparer, so it is exact and case-sensitive.
            if (ShortChunks.Contains(chunk.Type))
            {
                ShortToMarkdown(result, chunk.Text);
                continue;
            }

            if (ProtocolChunks.Contains(chunk.Type))
            {
                ProtocolToMarkdown(result, chunk.Text);
                continue;
            }

            // An unknown chunk type aborts the whole conversion, and the text built so far is
            // discarded.
            throw new NotSupportedException("Не поддерживаемый тип SummaryChunk: " + chunk.Type);
        }

        return result.ToString();
    }

    private static void ProtocolToMarkdown(StringBuilder result, string chunkJson)
    {
        if (string.IsNullOrEmpty(chunkJson))
            return;

        // The string-content shape is tried first. A JsonException, such as when topic content
        // turns out to be an array, triggers a second parse as string[]. If that parse also fails,
        // its exception reaches the caller.
        try
        {
            var chunk = JsonSerializer.Deserialize<ProtocolChunkObject<string>>(chunkJson, JsonExtensions.Options);
            ProtocolChunk(result, chunk);
        }
        catch (JsonException)
        {
            var chunk = JsonSerializer.Deserialize<ProtocolChunkObject<string[]>>(chunkJson, JsonExtensions.Options);
            ProtocolChunk(result, chunk);
        }
    }

    /// <summary>
    /// Emits title, content, topics, then tasks, in that fixed order, skipping any part that is
    /// empty.
    /// </summary>
    private static void ProtocolChunk<T>(StringBuilder result, ProtocolChunkObject<T> chunk)
    {
        if (chunk == null)
            return;

        ProtocolChunkTitleToMarkdown(result, chunk.Title);
        ProtocolChunkContentToMarkdown(result, chunk.Content);
        ProtocolChunkTopicsToMarkdown(result, chunk.Topics);
        ProtocolChunkTasksToMarkdown(result, chunk.Tasks);
    }

    private static void ProtocolChunkTitleToMarkdown(StringBuilder result, string chunkTitle)
    {
        if (string.IsNullOrEmpty(chunkTitle))
            return;

        AddNewLineIfNeed(result);
        result.Append($"## {chunkTitle}");
    }

    private static void ProtocolChunkContentToMarkdown(StringBuilder result, string chunkContent)
    {
        if (string.IsNullOrEmpty(chunkContent))
            return;

        AddNewLineIfNeed(result);
        result.Append(chunkContent);
    }

    private static void ProtocolChunkTopicsToMarkdown<T>(StringBuilder result, SummaryTopic<T>[] chunkTopics)
    {
        if (chunkTopics == null || chunkTopics.Length <= 0)
            return;

        // The cast to dynamic makes the runtime choose the SummaryTopic<string> or
        // SummaryTopic<string[]> overload from the actual T.
        foreach (var topic in chunkTopics)
            ProtocolChunkTopicToMarkdown(result, (dynamic)topic);
    }

    private static void ProtocolChunkTopicToMarkdown(StringBuilder result, SummaryTopic<string> topic)
    {
        AddNewLineIfNeed(result);
        var content = string.IsNullOrEmpty(topic.Title)
                          ? topic.Content
                          : $"**{topic.Title}**: {topic.Content}";
        result.Append(content?.Trim());
    }

    private static void ProtocolChunkTopicToMarkdown(StringBuilder result, SummaryTopic<string[]> topic)
    {
        AddNewLineIfNeed(result);
        // Null content becomes an empty array. For example, content ["a","b"] with title "X" gives
        // "**X**: a b", and with no title it gives "a b".
        var content = string.Join(" ", topic.Content ?? []);

        var topicMarkdown = string.IsNullOrEmpty(topic.Title)
                                ? content
                                : $"**{topic.Title}**: {content}";
        result.Append(topicMarkdown.Trim());
    }

    private static void ProtocolChunkTasksToMarkdown(StringBuilder result, SummaryTask[] chunkTasks)
    {
        if (chunkTasks == null || chunkTasks.Length <= 0)
            return;

        foreach (var task in chunkTasks)
            ProtocolChunkTaskToMarkdown(result, task);
    }

    private static void ProtocolChunkTaskToMarkdown(StringBuilder result, SummaryTask task)
    {
        // A task with no text is dropped whole, including its responsible person and deadline.
        if (string.IsNullOrEmpty(task.Task))
            return;

        AddNewLineIfNeed(result);
        result.Append($"* {task.Task}");

        if (!string.IsNullOrEmpty(task.Responsible))
        {
            AddNewLineIfNeed(result);
            // The tab indent nests the responsible and deadline lines as sub-bullets under the
            // task bullet.
            result.Append($"\t* Ответственный: {task.Responsible}");
        }

        if (!string.IsNullOrEmpty(task.Deadline))
        {
            AddNewLineIfNeed(result);
            result.Append($"\t* Срок: {task.Deadline}");
        }
    }

    private static void ShortToMarkdown(StringBuilder result, string chunkJson)
    {
        if (string.IsNullOrEmpty(chunkJson))
            return;

        // This path has no fallback shape, so malformed JSON throws to the caller.
        var chunk = JsonSerializer.Deserialize<ShortChunkObject>(chunkJson, JsonExtensions.Options);
        ShortChunk(result, chunk);
    }

    private static void ShortChunk(StringBuilder result, ShortChunkObject chunk)
    {
        if (chunk == null)
            return;

        ShortChunkHeadlineToMarkdown(result, chunk.Headline);
        ShortChunkSummaryToMarkdown(result, chunk.Summary);
    }

    private static void ShortChunkHeadlineToMarkdown(StringBuilder result, string chunkHeadline)
    {
        if (string.IsNullOrEmpty(chunkHeadline))
            return;

        AddNewLineIfNeed(result);
        result.Append($"## {chunkHeadline}");
    }

    private static void ShortChunkSummaryToMarkdown(StringBuilder result, string chunkSummary)
    {
        if (string.IsNullOrEmpty(chunkSummary))
            return;

        AddNewLineIfNeed(result);
        result.Append(chunkSummary);
    }

    private static void AddNewLineIfNeed(StringBuilder result)
    {
        // The two trailing spaces make a Markdown line break. An empty builder gets nothing, so
        // "## A" followed by "text" becomes "## A", two spaces, a newline, then "text".
        if (result.Length > 0)
            result.Append("  " + Environment.NewLine);
    }

    /// <summary>
    /// These names are the chunk Type values that ToMarkdown renders with the protocol renderer.
    /// </summary>
    private static readonly HashSet<string> ProtocolChunks = new(["protocolSum", "protocolThemes", "protocolResults", "protocolNextSteps"]);

    private static readonly HashSet<string> ShortChunks = new(["briefsummaryWithHighlights"]);
}
