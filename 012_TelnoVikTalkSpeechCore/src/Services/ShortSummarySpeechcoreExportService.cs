/*
 * Builds a plain-text meeting summary for a recording and returns it as a rewound in-memory stream
 * with a file name based on the recording title. It fetches the summary for the transcription's
 * record from the speech client. It then writes a header with the title and creation date, a
 * participant line, each visible summary chunk and a fixed disclaimer footer. Registered
 * participants are resolved to short names with one bulk user lookup, and anonymous ones use their
 * anonymous name.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.Recordings.Services;
using TelnoVik.Talk.SpeechCore.Entities;
using TelnoVik.Talk.SpeechCore.Extensions;
using TelnoVik.Talk.SpeechCoreClient;
namespace TelnoVik.Talk.SpeechCore.Services;

public class ShortSummarySpeechcoreExportService : BaseSpeechcoreExportService, IShortSummaryExportService
{
    private readonly ISpeechCoreClient _speechCoreClient;
    private readonly IUsersService     _usersService;

    public ShortSummarySpeechcoreExportService(
        ISpeechCoreClient speechCoreClient,
        IRecordingsService recordingsService,
        ITranscriptionService transcriptionService,
        IUsersService usersService,
        ILogger<ShortSummarySpeechcoreExportService> logger
    ) : base(recordingsService, transcriptionService, logger)
    {
        _speechCoreClient = speechCoreClient;
        _usersService     = usersService;
    }

    protected override async Task<(string fileName, Stream stream)?> ExportEntityToFile(Recordings.Domain.ConferenceRecording recording, Transcription transcription)
    {
        var summary = await _speechCoreClient.GetSummary(transcription.SpeechCoreRecordGuid, transcription.GetShortSummaryType());

        var stream = new MemoryStream();
        // leaveOpen keeps the MemoryStream usable after the writer is disposed at the end of the
        // block, because the stream is handed back to the caller.
        var writer = new StreamWriter(stream, leaveOpen: true);

        await using (writer)
        {
            var cultureInfo     = CultureInfo.GetCultureInfo("ru-RU");
            // The ru-RU culture makes the MMMM pattern produce a Russian month name.
            var dateTimeStr     = recording.CreatedDate.ToString("dd MMMM yyyy", cultureInfo);
            await writer.WriteLineAsync($"Резюме встречи \"{recording.Title}\" {dateTimeStr}\n");

            // Only registered participants with a user id are looked up; duplicate ids are not
            // removed here.
            var ids = recording
                    .OnlineParticipants
                    .Where(el => el is { IsAnonymous: false, UserId: not null })
                    .Select(el => el.UserId)
                    .ToArray();
            var users = await _usersService.GetByIds(ids, true);

            // Relies on the returned users having distinct Ids, since ToDictionary rejects
            // duplicate keys.
            var usersDict = users.ToDictionary(x => x.Id);
            // Keeps the order of OnlineParticipants and skips registered participants whose user
            // was not returned, so the dictionary indexer in Select always finds its key. The
            // sequence is evaluated lazily inside string.Join.
            var participantNames = recording
                                   .OnlineParticipants
                                   .Where(x => x.IsAnonymous || (x.UserId != null && usersDict.ContainsKey(x.UserId)))
                                   .Select(el => el.IsAnonymous ? el.AnonymousName : usersDict[el.UserId!].GetShortName());

            await writer.WriteLineAsync($"Участники: {string.Join(", ", participantNames)}\n");

            // A null HiddenStatus or IsHidden counts as visible; only an explicit true hides a
            // chunk.
            var visibleChunks = summary.Chunks
                                       .Where(chunk => chunk.HiddenStatus?.IsHidden != true);

            foreach (var summaryChunk in visibleChunks)
            {
                // Exact, case-sensitive match; every other type is written as raw text.
                if (summaryChunk.Type == "briefsummaryWithHighlights")
                {
                    await WriteSummaryChunkWithHighlight(writer, summaryChunk);
                }
                else
                {
                    await WriteSummaryChunkBase(writer, summaryChunk);
                }
            }

            await writer.WriteLineAsync("-----\n\nПересказ записи создан ИИ Альтаира. Искусственный интеллект может ошибаться или давать неточные результаты. Всегда проверяйте резюме и помните, что вы сами несете ответственность за оценку точности и полноты текста.");
            // Flushing before rewinding ensures all buffered text is in the stream when the caller
            // reads it.
            await writer.FlushAsync();

            stream.Position = 0;
            return ($"Пересказ {SanitizeTextForFileName(recording.Title)}.txt", stream);
        }
    }

    private static async Task WriteSummaryChunkBase(StreamWriter writer, SpeechCoreClient.Models.Summary.SummaryChunk summaryChunk)
    {
        await writer.WriteLineAsync(summaryChunk.Text + "\n");
    }

    private static async Task WriteSummaryChunkWithHighlight(StreamWriter writer, SpeechCoreClient.Models.Summary.SummaryChunk summaryChunk)
    {
        // Chunks of this type carry JSON in Text; Parse throws if it is not valid JSON.
        using var chunkData = JsonDocument.Parse(summaryChunk.Text);

        // A missing headline or summary property is simply left out rather than treated as an
        // error.
        if (chunkData.RootElement.TryGetProperty("headline", out var headline))
            await writer.WriteLineAsync(headline.GetString());

        if (chunkData.RootElement.TryGetProperty("summary", out var brief))
            await writer.WriteLineAsync(brief.GetString());

        // A blank line separates chunks, matching the trailing newline in WriteSummaryChunkBase.
        await writer.WriteLineAsync();
    }
}
