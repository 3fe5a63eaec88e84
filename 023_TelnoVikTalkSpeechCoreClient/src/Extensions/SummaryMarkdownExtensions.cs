/*
 * Renders a Summary's visible chunks as a single Markdown string and provides typed accessors for
 * the individual protocol and short-brief chunks. ToMarkdown goes through the chunks in order and
 * sends each one by its Type to a protocol or short renderer. Each renderer deserializes the
 * chunk's JSON Text and appends headings, paragraphs, bold topics and bulleted tasks to one shared
 * StringBuilder. AddNewLineIfNeed separates these fragments. The accessor methods pick the
 * highest-Version visible chunk of a type and parse it, returning null or empty arrays instead of
 * throwing.
 */
using System.Text;
using System.Text.Json;
using TelnoVik.Talk.Common.Extensions;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.SpeechCoreClient.Models.Summary;

namespace TelnoVik.Talk.SpeechCoreClient.Extensions;

/// <summary>
/// Методы для преобразования <see cref="Summary"/> в Markdown.
/// </summary>
public static class SummaryMarkdownExtensions
{
    /// <summary>
    /// Преобразует тело саммари из <see cref="Summary"/> в Markdown формат.
    /// </summary>
    /// <param name="summary">Саммари <see cref="Summary"/>, которую необходимо перевести в Markdown.</param>
    public static string ToMarkdown(this Summary summary)
    {
        // A hidden summary yields an empty string as a whole, while hidden chunks are only
        // filtered out one by one below.
        if (summary.Chunks == null || summary.Hidden)
            return string.Empty;

        var result = new StringBuilder();
        // A chunk whose HiddenStatus is null counts as visible.
        foreach (var chunk in summary.Chunks.Where(x => x.HiddenStatus?.IsHidden != true))
        {
            switch (chunk.Type)
            {
                // Type matching uses the sets' default ordinal comparer, so it is case-sensitive,
                // and a null Type matches neither set.
                case var type when ProtocolChunks.Contains(type):
                    ProtocolToMarkdown(result, chunk.Text);
                    break;
                case var type when ShortChunks.Contains(type):
                    ShortToMarkdown(result, chunk.Text);
                    break;
                default:
                    // One unknown chunk type aborts the whole conversion, and the text built so
                    // far is discarded.
                    throw new NotSupportedException($"Не поддерживаемый тип SummaryChunk: {chunk.Type}");
            }
        }

        return result.ToString();
    }

    #region Private

    private static readonly HashSet<string> ProtocolChunks =
    [
        "protocolSum",
        "protocolThemes",
        "protocolResults",
        "protocolNextSteps"
    ];

    #region Протокол

    /// <summary>
    /// An empty Text contributes nothing and does not throw.
    /// </summary>
    private static void ProtocolToMarkdown(StringBuilder result, string? chunkJson)
    {
        if (string.IsNullOrEmpty(chunkJson))
            return;

        // Есть блоки, в которых содержимое тем — строка, а есть — массив строк
        try
        {
            // The string-content shape is tried first; if any topic Content is a JSON array, that
            // attempt throws JsonException and the string[] shape is used. A failure on the second
            // attempt propagates out of ToMarkdown.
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
    /// Output order is fixed: title, then content, then topics, then tasks.
    /// </summary>
    private static void ProtocolChunk<T>(StringBuilder result, ProtocolChunkObject<T>? chunk)
    {
        if (chunk == null)
            return;

        ProtocolChunkTitleToMarkdown(result, chunk.Title);
        ProtocolChunkContentToMarkdown(result, chunk.Content);
        ProtocolChunkTopicsToMarkdown(result, chunk.Topics);
        ProtocolChunkTasksToMarkdown(result, chunk.Tasks);
    }

    private static void ProtocolChunkTitleToMarkdown(StringBuilder result, string? chunkTitle)
    {
        if (string.IsNullOrEmpty(chunkTitle))
            return;

        AddNewLineIfNeed(result);
        result.Append($"## {chunkTitle}");
    }

    private static void ProtocolChunkContentToMarkdown(StringBuilder result, string? chunkContent)
    {
        if (string.IsNullOrEmpty(chunkContent))
            return;

        AddNewLineIfNeed(result);
        result.Append(chunkContent);
    }

    private static void ProtocolChunkTopicsToMarkdown<T>(StringBuilder result, SummaryTopic<T>[]? chunkTopics)
    {
        if (chunkTopics == null || chunkTopics.Length <= 0)
            return;

        // The dynamic cast picks the string or string[] overload at runtime from T;
        // ProtocolToMarkdown only ever instantiates these two.
        foreach (var chunkTopic in chunkTopics)
            ProtocolChunkTopicToMarkdown(result, (dynamic)chunkTopic);
    }

    private static void ProtocolChunkTopicToMarkdown(StringBuilder result, SummaryTopic<string> topic)
    {
        AddNewLineIfNeed(result);
        // With Title "Budget" and Content "approved ", the text is "**Budget**: approved ". Trim
        // then drops the trailing space. A null Title with null Content appends nothing, but the
        // separator has already been written.
        var text = string.IsNullOrEmpty(topic.Title)
            ? topic.Content
            : $"**{topic.Title}**: {topic.Content}";
        result.Append(text?.Trim());
    }

    private static void ProtocolChunkTopicToMarkdown(StringBuilder result, SummaryTopic<string[]> topic)
    {
        AddNewLineIfNeed(result);
        // Array elements are joined with single spaces, and a null array becomes an empty string.
        var topicContent = string.Join(" ", topic.Content ?? []);
        var text = string.IsNullOrEmpty(topic.Title)
            ? topicContent
            : $"**{topic.Title}**: {topicContent}";
        result.Append(text.Trim());
    }

    private static void ProtocolChunkTasksToMarkdown(StringBuilder result, SummaryTask[]? chunkTasks)
    {
        if (chunkTasks == null || chunkTasks.Length <= 0)
            return;

        foreach (var task in chunkTasks)
            ProtocolChunkTaskToMarkdown(result, task);
    }

    private static void ProtocolChunkTaskToMarkdown(StringBuilder result, SummaryTask task)
    {
        // A task with no Task text is skipped entirely, including its Responsible and Deadline.
        if (string.IsNullOrEmpty(task.Task))
            return;

        AddNewLineIfNeed(result);
        result.Append($"* {task.Task}");

        if (!string.IsNullOrEmpty(task.Responsible))
        {
            AddNewLineIfNeed(result);
            // The leading tab nests these lines as sub-bullets under the task bullet.
            result.Append($"\t* Ответственный: {task.Responsible}");
        }

        if (!string.IsNullOrEmpty(task.Deadline))
        {
            AddNewLineIfNeed(result);
            result.Append($"\t* Срок: {task.Deadline}");
        }
    }

    #endregion

    #region Краткие саммари

    private static readonly HashSet<string> ShortChunks =
    [
        "briefsummaryWithHighlights"
    ];

    private static void ShortToMarkdown(StringBuilder result, string? chunkJson)
    {
        if (string.IsNullOrEmpty(chunkJson))
            return;

        // Unlike the protocol path, this has no fallback shape, so malformed JSON throws out of
        // ToMarkdown.
        var chunk = JsonSerializer.Deserialize<ShortChunkObject>(chunkJson, JsonExtensions.Options);
        ShortChunk(result, chunk);
    }

    private static void ShortChunk(StringBuilder result, ShortChunkObject? chunk)
    {
        if (chunk == null)
            return;

        ShortChunkHeadlineToMarkdown(result, chunk.Headline);
        ShortChunkSummaryToMarkdown(result, chunk.Summary);
    }

    private static void ShortChunkHeadlineToMarkdown(StringBuilder result, string? chunkHeadline)
    {
        if (string.IsNullOrEmpty(chunkHeadline))
            return;

        AddNewLineIfNeed(result);
        result.Append($"## {chunkHeadline}");
    }

    private static void ShortChunkSummaryToMarkdown(StringBuilder result, string? chunkSummary)
    {
        if (string.IsNullOrEmpty(chunkSummary))
            return;

        AddNewLineIfNeed(result);
        result.Append(chunkSummary);
    }


    #endregion

    /// <summary>
    /// Two trailing spaces before the newline form a Markdown hard line break. For example, a title
    /// "Results" followed by content "X" gives "## Results  " + newline + "X". The first fragment
    /// gets no leading break.
    /// </summary>
    private static void AddNewLineIfNeed(StringBuilder result)
    {
        if (result.Length > 0)
            result.Append("  " + Environment.NewLine);
    }

    #endregion

    #region Параметры для построения нового протокола

    public static string? GetProtocolSummary(this Summary summary)
    {
        var chunk = summary.GetChunk("protocolSum");
        // ParseProtocolChunk only knows the string-content shape, so a chunk with array topic
        // contents yields null here.
        return chunk == null ? null : ParseProtocolChunk(chunk.Text)?.Content;
    }

    public static string? GetProtocolResults(this Summary summary)
    {
        var chunk = summary.GetChunk("protocolResults");
        return chunk == null ? null : ParseProtocolChunk(chunk.Text)?.Content;
    }

    public static SummaryTopic<string>[] GetProtocolThemes(this Summary summary)
    {
        var chunk = summary.GetChunk("protocolThemes");
        // A missing chunk, unparseable JSON or absent Topics all give an empty array, never null.
        return chunk == null ? [] : ParseProtocolChunk(chunk.Text)?.Topics ?? [];
    }

    public static SummaryTask[] GetProtocolNextSteps(this Summary summary)
    {
        var chunk = summary.GetChunk("protocolNextSteps");
        return chunk == null ? [] : ParseProtocolChunk(chunk.Text)?.Tasks ?? [];
    }

    public static ShortBriefBlock[] GetShortBrief(this Summary summary)
    {
        // Unlike the protocol accessors, which rely only on GetChunk, this also returns nothing
        // for a hidden summary.
        if (summary.Chunks == null || summary.Chunks.Length <= 0 || summary.Hidden)
            return [];

        // Chunks sharing a Timestamp are collapsed to the highest Version among them. Unparseable
        // texts are then dropped, and a null Summary becomes an empty string. Groups keep the
        // order in which each Timestamp first appears.
        return summary.Chunks
                      .Where(c => c is {Type: "briefsummaryWithHighlights", Text: not null} &&
                                  c.HiddenStatus?.IsHidden != true)
                      .GroupBy(c => c.Timestamp)
                      .Select(g => g.MaxBy(c => c.Version))
                      .FilterNotNull()
                      .ToArray()
                      .Select(c => new
                          {
                              Chunk = c,
                              Parsed = ParseShortChunk(c.Text)
                          }
                      )
                      .Where(x => x.Parsed != null)
                      .Select(x => new ShortBriefBlock(x.Chunk.Timestamp, x.Parsed!.Headline, x.Parsed.Summary ?? string.Empty))
                      .ToArray();
    }

    /// <summary>
    /// Does not look at summary.Hidden. Chunks with empty Text or a hidden status are excluded, and
    /// with no match MaxBy returns null.
    /// </summary>
    private static SummaryChunk? GetChunk(this Summary summary, string type)
    {
        if (summary.Chunks == null || summary.Chunks.Length <= 0)
            return null;

        var chunk = summary.Chunks.Where(c => c.Type == type &&
                                              !string.IsNullOrEmpty(c.Text) &&
                                              c.HiddenStatus?.IsHidden != true)
                           .MaxBy(c => c.Version);

        return chunk;
    }

    private static ProtocolChunkObject<string>? ParseProtocolChunk(string? chunkJson)
    {
        if (string.IsNullOrEmpty(chunkJson))
            return null;

        // Malformed JSON or an array-shaped topic content gives null instead of an exception,
        // unlike ProtocolToMarkdown.
        try
        {
            var chunk = JsonSerializer.Deserialize<ProtocolChunkObject<string>>(chunkJson, JsonExtensions.Options);
            return chunk;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns null on empty or malformed JSON, so GetShortBrief can filter it out rather than
    /// fail.
    /// </summary>
    private static ShortChunkObject? ParseShortChunk(string? chunkJson)
    {
        if (string.IsNullOrEmpty(chunkJson))
            return null;

        try
        {
            var chunk = JsonSerializer.Deserialize<ShortChunkObject>(chunkJson, JsonExtensions.Options);
            return chunk;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    #endregion
}
