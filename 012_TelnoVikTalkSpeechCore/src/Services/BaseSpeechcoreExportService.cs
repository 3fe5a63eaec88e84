/*
 * Looks up a recording by domain and key, fetches the transcription for that recording's published
 * version, and passes both to a subclass's ExportEntityToFile, which builds the actual file. The
 * result is null when the recording is missing, when the transcription is missing or has no
 * GUID-shaped SpeechCore id, or when anything inside the try throws. Subclasses share the injected
 * services and a helper that strips characters that are forbidden in file names.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Recordings.Domain;
using TelnoVik.Talk.Recordings.Services;
using TelnoVik.Talk.SpeechCore.Entities;

namespace TelnoVik.Talk.SpeechCore.Services
{
    public abstract class BaseSpeechcoreExportService
    {
        public BaseSpeechcoreExportService(IRecordingsService recordingsService,
                                           ITranscriptionService transcriptionService,
                                           ILogger logger)
        {
            RecordingsService = recordingsService;
            TranscriptionService = transcriptionService;
            Logger = logger;
        }
        
        /// <summary>
        /// The recording lookup sits outside the try, so an exception from GetByKey reaches the
        /// caller. Failures after that point come back as null.
        /// </summary>
        public async Task<(string fileName, Stream fileStream)?> ExportByRecordingKey(string domainId, string recordKey)
        {
            var recording = await RecordingsService.GetByKey(domainId, recordKey, false);
            if (recording == null)
                return null;

            try
            {
                var entity = await TranscriptionService.GetTranscribeForRecord(recordKey, recording.PublishVersion);

                // A null entity or a null id both make TryParse return false. Such a record counts
                // as not yet transcribed, so the method logs a warning and exports nothing.
                if (!Guid.TryParse(entity?.SpeechCoreRecordId, out _))
                {
                    Logger.LogWarning("Попытка экспортировать неготовую запись с recordingKey:{recordingKey}", recordKey);
                    return null;
                }

                return await ExportEntityToFile(recording, entity);
            }
            catch
            {
                // Every exception from the transcription lookup or the subclass export ends here,
                // and the caller gets the same null as for a missing recording.
                return null;
            }
        }

        protected abstract Task<(string fileName, Stream stream)?> ExportEntityToFile(ConferenceRecording recording, Transcription transcription);

        /// <summary>
        /// Заменяет символы, запрещенные в названии файла, на пустые строки
        /// </summary>
        /// <param name="text">Текст для строки</param>
        /// <returns>Валидный текст для названия файла</returns>
        [NotNull]
        protected string SanitizeTextForFileName(string text) => Regex.Replace(text, @"[\\/:*?""<>|]", "", RegexOptions.Compiled);

        protected readonly IRecordingsService RecordingsService;
        protected readonly ITranscriptionService TranscriptionService;
        protected readonly ILogger Logger;
    }
}
