/*
 * Connects the application's transcript and summary operations to SpeechCore record and summary
 * services and to a file storage. Transcription creates a record, uploads the media to the storage
 * path that record returns, and then confirms the upload with the byte size. Importing a finished
 * transcript maps the local transcript model into SpeechCore transcription types. Reads fetch
 * record metadata or the last transcriptions and summaries and wrap them in local models. Failures
 * are logged and rethrown, except that a NotFoundException in several methods becomes a null
 * result or a silent return.
 */
using System.Linq.Expressions;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;
using TelnoVik.Talk.SpeechCore.Transcript.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Services;
using TelnoVik.Talk.SpeechCoreClient.Extensions;
using TelnoVik.Talk.SpeechCoreClient.Models.Summary;
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;
using TelnoVik.Talk.SpeechCoreClient.Storage;

namespace TelnoVik.Talk.SpeechCoreClient;

// ReSharper disable once InconsistentNaming
internal class SpeechCoreClient : ISpeechCoreClient
{
    public SpeechCoreClient(
        ISpeechCoreRecordService recordService,
        ISpeechCoreSummaryService summaryService,
        ISpeechCoreStorage storage,
        ILogger<SpeechCoreClient> logger)
    {
        _recordService = recordService;
        _summaryService = summaryService;
        _storage = storage;
        _logger = logger;
    }

    /// <summary>
    /// The record ID is generated here, before any service call, so the error log can name it even
    /// when CreateAsync itself fails. The method returns the RecordId reported by the created
    /// record rather than this local value.
    /// </summary>
    public async Task<Guid?> Transcribe(Stream stream, string fileName)
    {
        var recordId = Guid.NewGuid();
        try
        {
            var record = await _recordService.CreateAsync(recordId, fileName);
            // A record with no File, or with a blank path, cannot be uploaded. The exception
            // thrown here is caught below, logged with the record ID and rethrown.
            var drive2Path = record.File?.Drive2Path;
            if (string.IsNullOrWhiteSpace(drive2Path))
            {
                throw new Exception("Не удалось получить путь загрузки файла в SpeechCore");
            }

            // The size is read before Upload runs and is then passed to ConfirmFileUploadAsync.
            // Reading Length requires a seekable stream; a non-seekable stream throws
            // NotSupportedException here. The steps run in order: create, upload, then confirm, so
            // a failed upload is never confirmed.
            var size = stream.Length;
            await _storage.Upload(stream, drive2Path);
            await _recordService.ConfirmFileUploadAsync(recordId, size);
            return record.RecordId;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при загрузке видео в сервис транскрибации для speechcore записи {recordId}", recordId);
            throw;
        }
    }

    /// <summary>
    /// A single service call creates the record together with its transcription. The method returns
    /// the locally generated ID, not a value read back from the service.
    /// </summary>
    public async Task<Guid?> ImportTranscriptRecord(string name, Models.Transcript.Transcript transcript)
    {
        var recordId = Guid.NewGuid();
        try
        {
            await _recordService.CreateWithTranscriptionAsync(recordId,
                new RecordWithTranscriptionForm
                {
                    Name = name,
                    Transcription = ToSpeechCoreTranscription(transcript)
                });
            return recordId;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при импорте готовой транскрипции в сервис транскрибации для speechcore записи {recordId}", recordId);
            throw;
        }
    }

    /// <summary>
    /// Null Tracks or Errors collections become empty arrays, so the SpeechCore model never
    /// receives null collections.
    /// </summary>
    private static TranscriptionResult ToSpeechCoreTranscription(Models.Transcript.Transcript transcript)
    {
        return new TranscriptionResult
        {
            Tracks = transcript.Tracks?.Select(ToSpeechCoreTrack).ToArray() ?? [],
            Errors = transcript.Errors?.Select(ToSpeechCoreError).ToArray() ?? []
        };
    }

    /// <summary>
    /// ChannelIndex is always set to 0 for imported tracks. A null UserName or SpeakerId becomes an
    /// empty string, and null Chunks become an empty array.
    /// </summary>
    private static TranscriptionTrack ToSpeechCoreTrack(Models.Transcript.Transcript.Track track)
    {
        return new TranscriptionTrack
        {
            Id = track.Id,
            Name = track.UserName ?? string.Empty,
            ChannelIndex = 0,
            SpeakerId = track.SpeakerId ?? string.Empty,
            IsDiarized = track.IsDiarized,
            IsRenamed = track.IsRenamed,
            Chunks = track.Chunks?.Select(ToSpeechCoreChunk).ToArray() ?? [],
            Confidence = track.Confidence,
            SpeakerIndex = track.SpeakerIndex
        };
    }

    /// <summary>
    /// A chunk without an Id gets a new GUID in "N" format, which is 32 hex digits with no hyphens.
    /// Each chunk is wrapped in exactly one alternative that holds its text, words and confidence.
    /// </summary>
    private static TranscriptionChunk ToSpeechCoreChunk(Models.Transcript.Transcript.Track.Chunk chunk)
    {
        return new TranscriptionChunk
        {
            Id = chunk.Id ?? Guid.NewGuid().ToString("N"),
            Alternatives =
            [
                new TranscriptionAlternative
                {
                    Transcript = chunk.Transcript,
                    Words = chunk.Words?.Select(ToSpeechCoreWord).ToArray() ?? [],
                    Confidence = chunk.Confidence
                }
            ],
            StartTime = chunk.StartTime,
            EndTime = chunk.EndTime
        };
    }

    private static TranscriptionWord ToSpeechCoreWord(Models.Transcript.Transcript.Word word)
    {
        return new TranscriptionWord
        {
            Word = word.Value,
            StartTime = word.StartTime,
            EndTime = word.EndTime,
            Confidence = word.Confidence
        };
    }

    private static TranscriptionError ToSpeechCoreError(Models.Transcript.Transcript.Error error)
    {
        return new TranscriptionError
        {
            AudioFrom = error.AudioFrom,
            AudioTo = error.AudioTo,
            ErrorMessage = error.ErrorMessage
        };
    }

    /// <summary>
    /// The NotFoundException branch differs from the general branch only in its log message. Both
    /// branches rethrow, so callers still see a missing record as an exception.
    /// </summary>
    public async Task<TranscribingResult> GetTranscribeStatus(Guid recordId)
    {
        try
        {
            var record = await _recordService.GetRecordAsync(recordId);
            return record.TranscribingMeta.ToTranscribingResult();
        }
        catch (NotFoundException e)
        {
            _logger.LogError(e, "Ошибка при получении статуса транскрибации: запись не найдена");
            throw;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при получении статуса транскрибации");
            throw;
        }
    }

    /// <summary>
    /// A missing record or transcription is logged at information level and yields null instead of
    /// an exception. Any other failure is logged as an error and rethrown.
    /// </summary>
    public async Task<Models.Transcript.Transcript?> GetTranscript(Guid recordId)
    {
        try
        {
            var transcription = await _recordService.GetLastTranscriptionAsync(recordId);
            return new Models.Transcript.Transcript(transcription.TranscriptionId, transcription.RecordId, transcription.Transcription);
        }
        catch (NotFoundException e)
        {
            _logger.LogInformation(e, "Ошибка при получении транскрипта: запись не найдена");
            return null;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при получении транскрипта");
            throw;
        }
    }

    public async Task<Models.Transcript.Transcript[]> GetTranscripts(Guid[] recordIds)
    {
        try
        {
            // An empty ID array returns at once without calling the service. Otherwise the order
            // and count of results follow what GetLastTranscriptionBatchAsync returns.
            if (recordIds.Length == 0)
            {
                return [];
            }

            var transcriptions = await _recordService.GetLastTranscriptionBatchAsync(recordIds);
            return transcriptions.Select(t => new Models.Transcript.Transcript(t.TranscriptionId, t.RecordId, t.Transcription)).ToArray();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при получении транскриптов");
            throw;
        }
    }

    /// <summary>
    /// This method has no try/catch, so storage failures reach the caller unlogged. The recordId is
    /// used only in the log message.
    /// </summary>
    public async Task DeleteMediaFileAsync(Guid recordId, string drive2Path)
    {
        _logger.LogInformation("Удаление медиафайла {drive2Path} speechcore записи {recordId} из хранилища", drive2Path, recordId);
        await _storage.Delete(drive2Path);
    }

    /// <summary>
    /// Deleting a record that does not exist counts as success: the NotFoundException is logged and
    /// swallowed, so repeated deletes do not fail.
    /// </summary>
    public async Task DeleteRecordAsync(Guid recordId)
    {
        try
        {
            await _recordService.DeleteAsync(recordId);
        }
        catch (NotFoundException e)
        {
            _logger.LogInformation(e, "Попытка удалить несуществующую speechcore запись {recordId}", recordId);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при удалении speechcore записи {recordId}", recordId);
            throw;
        }
    }

    public async Task<Models.Transcript.Transcript?> RenameDiarizedSpeaker(
        Guid recordId,
        Guid transcriptId,
        string? trackId,
        string? chunkId,
        string newUserName,
        string? newUserId,
        bool isRenamed)
    {
        try
        {
            RecordTranscription transcription;
            // A non-null chunkId selects the chunk-level update, and trackId and isRenamed are
            // then ignored. Otherwise the track-level update runs with trackId, which may be null.
            // NotFoundException from either path makes the method return null.
            if (chunkId is not null)
            {
                transcription = await UpdateChunkSpeakerInfoAsync(recordId, transcriptId, chunkId, newUserName, newUserId);
            }
            else
            {
                transcription = await UpdateSpeakerInfoAsync(recordId, transcriptId, trackId, newUserName, newUserId, isRenamed);
            }

            return new Models.Transcript.Transcript(transcription.TranscriptionId, transcription.RecordId, transcription.Transcription);
        }
        catch (NotFoundException e)
        {
            _logger.LogError(e, "Ошибка при переименовании участника транскрипта: запись не найдена");
            return null;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при переименовании участника транскрипта");
            throw;
        }
    }

    private async Task<RecordTranscription> UpdateSpeakerInfoAsync(
        Guid recordId,
        Guid transcriptId,
        string? trackId,
        string newUserName,
        string? newUserId,
        bool isRenamed)
    {
        // The ?? substitutes an empty string if a null name arrives despite the non-nullable
        // parameter. The same substitution is used in the chunk-level helper below.
        return await _recordService.UpdateSpeakerInfoAsync(recordId, transcriptId, trackId, newUserName ?? string.Empty, newUserId, isRenamed);
    }

    private async Task<RecordTranscription> UpdateChunkSpeakerInfoAsync(
        Guid recordId,
        Guid transcriptId,
        string chunkId,
        string newUserName,
        string? newUserId)
    {
        return await _recordService.UpdateChunkSpeakerInfoAsync(recordId, transcriptId, chunkId, newUserName ?? string.Empty, newUserId);
    }

    public async Task<SummaryResult> GetSummaryStatus(Guid recordId, SummaryType summaryType)
    {
        try
        {
            var record = await _recordService.GetRecordAsync(recordId);

            // For a short summary, the record-level summarization metadata is used when the record
            // has it. Otherwise the matching processing step is looked up, which may be
            // absent.
            if (summaryType == SummaryType.Short && record.SummarizationMeta is not null)
                return record.SummarizationMeta.ToSummaryResult();

            // For a Protocol summary, or a Short summary whose record has no SummarizationMeta,
            // the result comes from the matching processing step. A missing step makes the method
            // return null.
            var summaryCreationStep = record.FindProcessingStep(summaryType);

            return summaryCreationStep?.ToSummaryResult();
        }
        catch (NotFoundException e)
        {
            _logger.LogError(e, "Ошибка при получении статуса суммаризации: запись не найдена");
            throw;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при получении статуса суммаризации");
            throw;
        }
    }

    public async Task<Summary?> GetSummary(Guid recordId, SummaryType summaryType)
    {
        try
        {
            var summary = await _summaryService.GetLastSummaryAsync(recordId, summaryType);

            // A summary with no Status is treated as not existing, the same as NotFoundException.
            // Both cases return null.
            if (summary.Status is null)
                return null;

            return new Summary(summary);
        }
        catch (NotFoundException)
        {
            _logger.LogInformation("Саммари не найдено для записи {recordId}", recordId);
            return null;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при получении суммаризации");
            throw;
        }
    }

    public async Task<Summary[]> GetSummaryBatch(IEnumerable<Guid> recordIds, SummaryType summaryType)
    {
        try
        {
            // Every record ID is paired with the same summaryType. An empty recordIds still calls
            // the service, and a null batch response yields an empty array.
            var request = recordIds.Select(recordId => (recordId, summaryType)).ToArray();
            var lastSummaryBatch = await _summaryService.GetLastSummaryBatchAsync(request);
            if (lastSummaryBatch is null)
                return [];

            return lastSummaryBatch.Summaries.Select(summary => new Summary(summary)).ToArray();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при получении суммаризации");
            throw;
        }
    }

    public async Task<IDictionary<Guid, Summary>?> GetSummaryBatch(IEnumerable<(Guid, SummaryType)> request)
    {
        // The request is enumerated once into an array, so the length check and the service call
        // see the same items. Empty input returns null, not an empty dictionary.
        var requestArray = request.ToArray();
        if (requestArray.Length == 0)
        {
            return null;
        }

        try
        {
            var recordsSummaries = await _summaryService.GetLastSummaryBatchAsync(requestArray);
            // Summaries without a Status are dropped. The rest are keyed by RecordId, and
            // ToDictionary throws ArgumentException if two kept summaries share a RecordId, for
            // example the same record requested with both Short and Protocol.
            return recordsSummaries!
                .Summaries
                .Where(s => s.Status.HasValue)
                .Select(s => new Summary(s))
                .ToDictionary(s => s.RecordId, s => s);
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при получении массовой суммаризации");
            throw;
        }
    }

    public async Task EnableSummarization(Guid recordId, bool enableShortSummary, bool enableProtocol)
    {
        // If neither flag is set, the method returns without calling the service.
        if (!enableProtocol && !enableShortSummary)
        {
            return;
        }

        var summaryTypes = GetSummaryTypes(enableShortSummary, enableProtocol);
        await _summaryService.CreateSummaryAsync(recordId, summaryTypes);
    }

    /// <summary>
    /// Uses the same flag handling as EnableSummarization, but asks the service to retry
    /// summarization for the record instead of creating it.
    /// </summary>
    public async Task RecreateSummarization(Guid recordId, bool enableShortSummary, bool enableProtocol)
    {
        if (!enableProtocol && !enableShortSummary)
        {
            return;
        }

        var summaryTypes = GetSummaryTypes(enableShortSummary, enableProtocol);
        await _summaryService.RetrySummaryByRecordAsync(recordId, summaryTypes);
    }

    public async Task ChangeSummaryVisibility(Guid recordId, Guid summaryId, string userKey, bool isHidden, string hideReason)
    {
        try
        {
            // The user key and hide reason are sent only when hiding; when unhiding, null is
            // passed for both. A NotFoundException is logged and swallowed.
            await _summaryService.UpdateHiddenStatusAsync(recordId, summaryId, isHidden, isHidden ? userKey : null, isHidden ? hideReason : null);
        }
        catch (NotFoundException e)
        {
            _logger.LogInformation(e, "Попытка сменить видимость несуществующей суммаризациии");
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка при смене видимости суммаризации");
            throw;
        }
    }

    public async Task ChangeChunkSummaryVisibility(
        Guid recordId,
        Guid summaryId,
        int chunkIndex,
        string userKey,
        bool isHidden,
        string hideReason)
    {
        try
        {
            // Uses the same hide and unhide argument rule as ChangeSummaryVisibility, applied to a
            // single chunk picked by chunkIndex.
            await _summaryService.UpdateChunkHiddenStatusAsync(
                recordId,
                summaryId,
                chunkIndex,
                isHidden,
                isHidden ? userKey : null,
                isHidden ? hideReason : null
            );
        }
        catch (NotFoundException e)
        {
            _logger.LogInformation(e, "Попытка сменить видимость несуществующей суммаризациии");
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Ошибка смены видимости чанка суммаризации");
            throw;
        }
    }

    /// <summary>
    /// Builds the list with Short first, then Protocol. For example, (true, true) gives [Short,
    /// Protocol], (false, true) gives [Protocol], and (false, false) gives an empty list, which
    /// callers never pass on because they return first.
    /// </summary>
    private static List<SummaryType> GetSummaryTypes(bool enableShortSummary, bool enableProtocol)
    {
        List<SummaryType> summaryTypes = [];

        if (enableShortSummary)
            summaryTypes.Add(SummaryType.Short);

        if (enableProtocol)
            summaryTypes.Add(SummaryType.Protocol);

        return summaryTypes;
    }

    /// <summary>
    /// These services are set only in the constructor and shared by every method. Record and
    /// transcript operations use _recordService, summary operations use _summaryService, and media
    /// file upload and deletion use _storage.
    /// </summary>
    private readonly ILogger<SpeechCoreClient> _logger;
    private readonly ISpeechCoreRecordService _recordService;
    private readonly ISpeechCoreSummaryService _summaryService;
    private readonly ISpeechCoreStorage _storage;
}
