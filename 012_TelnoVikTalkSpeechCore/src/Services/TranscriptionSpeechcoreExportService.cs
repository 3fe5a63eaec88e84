/*
 * Builds a plain-text transcript for a recording, or returns null when the speech client has no
 * transcript for the record. After a title line, the chunks of all speaker tracks are merged into
 * one list ordered by start time. Each chunk is written as a tab-separated line of time, speaker
 * and text. The stream is rewound and returned with a file name based on the sanitized title.
 */
using System.Globalization;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Recordings.Services;
using TelnoVik.Talk.SpeechCore.Entities;
using TelnoVik.Talk.SpeechCoreClient;

namespace TelnoVik.Talk.SpeechCore.Services;

public class TranscriptionSpeechcoreExportService : BaseSpeechcoreExportService, ITranscriptionExportService
{
    private readonly ISpeechCoreClient _speechCoreClient;

    public TranscriptionSpeechcoreExportService(
        ISpeechCoreClient speechCoreClient,
        IRecordingsService recordingsService,
        ITranscriptionService transcriptionService,
        ILogger<TranscriptionSpeechcoreExportService> logger) : base(recordingsService, transcriptionService, logger)
    {
        _speechCoreClient = speechCoreClient;
    }

    protected override async Task<(string fileName, Stream stream)?> ExportEntityToFile(Recordings.Domain.ConferenceRecording recording, Transcription transcription)
    {
        var transcript = await _speechCoreClient.GetTranscript(transcription.SpeechCoreRecordGuid);
        // No transcript means no file: null is returned before any stream is created.
        if (transcript == null)
        {
            return null;
        }

        var stream = new MemoryStream();
        // The using declaration disposes the writer when the method exits, and leaveOpen keeps the
        // returned stream open.
        await using var writer = new StreamWriter(stream, leaveOpen: true);

        var cultureInfo = CultureInfo.GetCultureInfo("ru-RU");
        var date        = recording.CreatedDate.ToString("dd MMMM yyyy", cultureInfo);
        await writer.WriteLineAsync($"Транскрипция записи \"{recording.Title}\" {date} г");

        // Null Tracks or Chunks are treated as empty. A track without UserName gets a label from
        // its 1-based index, so the third track (index 2) becomes participant 3.
        var allChunks = (transcript.Tracks ?? [])
                        .SelectMany((track, trackIdx) => (track.Chunks ?? [])
                                    .Select(chunk => new
                                    {
                                        Name       = track.UserName ?? $"Участник {trackIdx + 1}",
                                        chunk.StartTime,
                                        chunk.Transcript,
                                    }))
                        .Where(chunk => !string.IsNullOrWhiteSpace(chunk.Transcript) && chunk.StartTime.HasValue)
                        .OrderBy(chunk => chunk.StartTime);

        foreach (var chunk in allChunks)
            await writer.WriteLineAsync($"{chunk.StartTime:hh\\:mm\\:ss}\t{chunk.Name}\t{chunk.Transcript}");

        await writer.FlushAsync();
        stream.Position = 0; // Обязательно сбрасываем позицию для чтения
        return ($"Транскрипция {SanitizeTextForFileName(recording.Title)}.txt", stream);
    }
}
