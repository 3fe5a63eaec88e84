/*
 * Builds a plain-text meeting protocol for a recording. It fetches the protocol summary from the
 * SpeechCore client and writes a title line with the date in Russian. Next it lists the
 * participants, resolving registered users through the users service, then writes each visible
 * summary chunk, followed by a disclaimer footer. The text goes into a MemoryStream that is
 * rewound and returned with a sanitized ".txt" file name. Chunks hold JSON: next-steps chunks of
 * version 3 get a task layout, and all others are flattened into one value per line.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.Recordings.Domain;
using TelnoVik.Talk.Recordings.Services;
using TelnoVik.Talk.SpeechCore.Entities;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCoreClient;

namespace TelnoVik.Talk.SpeechCore.Services
{
    public class ProtocolSpeechcoreExportService : BaseSpeechcoreExportService, IProtocolExportService
    {
        public ProtocolSpeechcoreExportService(IRecordingsService recordingsService,
                                               ITranscriptionService transcriptionService,
                                               ISpeechCoreClient speechCoreClient,
                                               IUsersService usersService, ILogger<ProtocolSpeechcoreExportService> logger)
            : base(recordingsService, transcriptionService, logger)
        {
            _speechCoreClient = speechCoreClient;
            _usersService = usersService;
        }

        protected override async Task<(string fileName, Stream stream)?> ExportEntityToFile(ConferenceRecording recording, Transcription transcription)
        {
            // The summary is fetched before the stream exists, so a failure here never reaches the
            // finally block. It goes up to the base class, which turns it into null.
            var summary = await _speechCoreClient.GetSummary(transcription.SpeechCoreRecordGuid, SummaryType.Protocol);
            var stream = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable after the writer is disposed in the finally
            // block, because the stream is handed back to the caller.
            var writer = new StreamWriter(stream, leaveOpen: true);
            try
            {
                // The "MMMM" format under ru-RU writes the month as a Russian word, not a number.
                var dateString = recording.CreatedDate
                                          .ToString("dd MMMM yyyy", System.Globalization.CultureInfo.GetCultureInfo("ru-RU"));

                await writer.WriteLineAsync($"Протокол встречи \"{recording.Title}\" {dateString}\n");

                // Only registered participants with a user id are looked up, and anonymous ones
                // keep their own name.
                var usersIds = recording.OnlineParticipants.Where(el => el is { IsAnonymous: false, UserId: not null }).Select(el => el.UserId).ToArray();
                var users = await _usersService.GetByIds(usersIds, noCache: true);

                var usersDict = users.ToDictionary(x => x.Id);
                // A registered participant whose id the users service did not return is left out.
                // The query is lazy and runs twice, once for Any and once for Join.
                var participants = recording.OnlineParticipants
                                            .Where(x => x.IsAnonymous || (x.UserId != null && usersDict.ContainsKey(x.UserId)))
                                            .Select(el => el.IsAnonymous ? el.AnonymousName! : usersDict[el.UserId!].GetShortName());
                if (participants.Any())
                {
                    await writer.WriteLineAsync("Участники: " + string.Join(", ", participants) + "\n");
                }

                try
                {
                    // A chunk with no HiddenStatus counts as visible, and only an explicit
                    // IsHidden of true drops it.
                    foreach (var summaryChunk in summary.Chunks.Where(chunk => chunk.HiddenStatus?.IsHidden != true))
                    {
                        await writer.WriteAsync("\n\n");
                        // Only version 3 chunks of type protocolNextSteps get the task layout, and
                        // every other chunk is flattened generically.
                        if (summaryChunk is { Version: 3, Type: "protocolNextSteps" })
                        {
                            await ExportV3NextStepChunk(writer, summaryChunk);
                        }
                        else
                        {
                            await ExportProtocolChunk(writer, summaryChunk);
                        }
                    }

                    // The footer is written only if every chunk exported without error.
                    await writer.WriteLineAsync("\n-----\n\nПротокол записи создан ИИ Контура. Искусственный интеллект может ошибаться или давать неточные результаты. Всегда проверяйте резюме и помните, что вы сами несете ответственность за оценку точности и полноты текста.");
                }
                catch (Exception ex)
                {
                    // A malformed chunk stops the chunk loop, but the file is still returned with
                    // whatever text was already written.
                    Logger.LogWarning(ex, "Ошибка при экспорте протокола {SummaryId} для записи {RecordingId}", summary.SummaryId, recording.Id);
                }

                // The flush pushes buffered text into the stream, and the rewind lets the caller
                // read it from the start.
                await writer.FlushAsync();
                stream.Position = 0;
                return ("Протокол " + SanitizeTextForFileName(recording.Title) + ".txt", stream);
            }
            finally
            {
                if (writer != null)
                    await writer.DisposeAsync();
            }
        }

        /// <summary>
        /// The chunk's top-level property names are not written, only their values. A root that is
        /// not a JSON object makes EnumerateObject throw, which the chunk-loop catch logs.
        /// </summary>
        private async Task ExportProtocolChunk(StreamWriter writer, TelnoVik.Talk.SpeechCoreClient.Models.Summary.SummaryChunk summaryChunk)
        {
            using var chunkData = JsonDocument.Parse(summaryChunk.Text);
            foreach (var rootElement in chunkData.RootElement.EnumerateObject())
                await FlattenChunk(writer, rootElement.Value);
        }

        /// <summary>
        /// Walks the JSON depth first and writes every string and number on its own line, skipping
        /// property names, booleans and nulls. For example, {"a":{"b":["x",2,true]}} writes the
        /// line "x" and then the line "2".
        /// </summary>
        private async Task FlattenChunk(StreamWriter writer, JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Object)
            {
                foreach (var elem in element.EnumerateObject())
                {
                    await FlattenChunk(writer, elem.Value);
                }
            }
            else if (element.ValueKind == JsonValueKind.Array)
            {
                foreach (var elem in element.EnumerateArray())
                {
                    await FlattenChunk(writer, elem);
                }
            }
            else if (element.ValueKind is JsonValueKind.String or JsonValueKind.Number)
            {
                await writer.WriteLineAsync(element.ToString());
            }
        }

        /// <summary>
        /// Writes the chunk's "title" and then each task as "- text". Indented lines for
        /// responsible and deadline follow when they are not blank, and a blank line closes the
        /// task. A "tasks" value that is not an array falls back to flattening.
        /// </summary>
        private async Task ExportV3NextStepChunk(StreamWriter writer, TelnoVik.Talk.SpeechCoreClient.Models.Summary.SummaryChunk summaryChunk)
        {
            using var chunkData = JsonDocument.Parse(summaryChunk.Text);
            if (chunkData.RootElement.TryGetProperty("title", out var title))
            {
                await writer.WriteLineAsync(title.GetString());
            }

            if (chunkData.RootElement.TryGetProperty("tasks", out var tasks))
            {
                if (tasks.ValueKind == JsonValueKind.Array)
                {
                    foreach (var taskItem in tasks.EnumerateArray())
                    {
                        // A task with a missing or blank "task" text is skipped completely,
                        // including its responsible and deadline.
                        if (taskItem.TryGetProperty("task", out var text) && !string.IsNullOrWhiteSpace(text.ToString()))
                        {
                            await writer.WriteLineAsync($"- {text}");

                            if (taskItem.TryGetProperty("responsible", out var responsible) && !string.IsNullOrWhiteSpace(responsible.ToString()))
                            {
                                await writer.WriteLineAsync($"  Ответственный - {responsible}");
                            }

                            if (taskItem.TryGetProperty("deadline", out var deadline) && !string.IsNullOrWhiteSpace(deadline.ToString()))
                            {
                                await writer.WriteLineAsync($"  Дедлайн - {deadline}");
                            }

                            await writer.WriteLineAsync();
                        }
                    }
                }
                else
                {
                    await FlattenChunk(writer, tasks);
                }
            }
        }

        private readonly ISpeechCoreClient _speechCoreClient;
        private readonly IUsersService _usersService;
    }
}
