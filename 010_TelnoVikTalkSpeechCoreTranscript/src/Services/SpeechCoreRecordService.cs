/*
 * Manages recordings and their transcriptions using two repositories: one stores the recording
 * task, and the other stores one or more transcription results per recording. Every public
 * operation on an existing record first passes through EnsureActiveRecord, so a soft-deleted
 * record behaves as not found. Reads choose the newest transcription by creation time and convert
 * it with the transcription builder. Speaker edits change a stored transcription in place and save
 * the whole result back. Records are created either from a file, whose upload is confirmed later
 * by ConfirmFileUploadAsync, or together with a ready user transcription.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;
using TelnoVik.Talk.SpeechCore.Transcript.Repositories;
using TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services;

internal class SpeechCoreRecordService : ISpeechCoreRecordService
{
    public SpeechCoreRecordService(
        IRecordingPostProcessingTaskRepository recordRepository,
        IRecordingTranscriptionResultRepository transcriptionRepository,
        IRecordingPostProcessingTaskBuilder recordDboBuilder,
        IRecordTranscriptionBuilder recordTranscriptionBuilder,
        IRecordingTranscriptionResultBuilder recordTranscriptionDboBuilder,
        IRecordFileDrive2Initializer recordFileDrive2Initializer,
        ILogger<SpeechCoreRecordService> logger)
    {
        _recordRepository = recordRepository;
        _transcriptionRepository = transcriptionRepository;
        _recordDboBuilder = recordDboBuilder;
        _recordTranscriptionBuilder = recordTranscriptionBuilder;
        _recordTranscriptionDboBuilder = recordTranscriptionDboBuilder;
        _recordFileDrive2Initializer = recordFileDrive2Initializer;
        _logger = logger;
    }

    /// <summary>
    /// Deleted records are not returned here; they surface as NotFoundException from
    /// EnsureActiveRecord.
    /// </summary>
    public async Task<RecordingPostProcessingTask> GetRecordAsync(Guid recordId)
    {
        return await EnsureActiveRecord(recordId);
    }

    /// <summary>
    /// The duplicate and summary checks run before PrepareFilePathAsync, so invalid input never
    /// reaches the file initializer.
    /// </summary>
    public async Task<RecordingPostProcessingTask> CreateAsync(Guid recordId, string fileName, RecordSummarizationParameters? summarizationParameters)
    {
        if (await _recordRepository.ExistsById(recordId))
        {
            _logger.LogWarning("Запись {recordId} уже существует", recordId);
            throw new InvalidOperationException($"Запись '{recordId}' уже существует");
        }

        // A summary type is required only when a summary is requested: null parameters or
        // RequiresSummary false pass, while RequiresSummary true with a null Type throws
        // ArgumentException.
        if (summarizationParameters is {RequiresSummary: true} && summarizationParameters.Type == null)
        {
            _logger.LogWarning("Не указан тип саммари для записи {recordId}", recordId);
            throw new ArgumentException("Не указан тип саммари");
        }

        // The relative path returned here is stored in the record built next, next to the original
        // file name.
        var fileRelativePath = await _recordFileDrive2Initializer.PrepareFilePathAsync(recordId, fileName);

        var recordDbo = _recordDboBuilder.Build(recordId, fileName, fileRelativePath, summarizationParameters);
        await _recordRepository.AddAsync(recordDbo);
        _logger.LogInformation("Запись {recordId} создана", recordId);

        return recordDbo;
    }

    /// <summary>
    /// This is the second step after CreateAsync. The record must be active and already have a File
    /// attached, otherwise InvalidOperationException. The reported fileSize is handed to the
    /// repository as given.
    /// </summary>
    public async Task ConfirmFileUploadAsync(Guid recordId, long fileSize)
    {
        var record = await EnsureActiveRecord(recordId);

        if (record.File == null)
        {
            _logger.LogWarning("У записи {recordId} нет привязанного файла, загрузку подтвердить нельзя", recordId);
            throw new InvalidOperationException($"Невозможно подтвердить загрузку файла для записи '{recordId}': у записи нет привязанного файла");
        }

        await _recordRepository.MarkAsUploadedAsync(recordId, fileSize);

        _logger.LogInformation("Загрузка файла записи {recordId} подтверждена, размер {fileSize}", recordId, fileSize);
    }

    /// <summary>
    /// The record is loaded through EnsureActiveRecord first, so deleting an already deleted record
    /// throws NotFoundException instead of soft-deleting it again.
    /// </summary>
    public async Task<RecordingPostProcessingTask> DeleteAsync(Guid recordId)
    {
        var record = await EnsureActiveRecord(recordId);
        await _recordRepository.SoftDeleteByIdAsync(recordId);
        _logger.LogInformation("Запись {recordId} удалена", recordId);
        return record;
    }

    public async Task<RecordTranscription> GetLastTranscriptionAsync(Guid recordId)
    {
        var record = await EnsureActiveRecord(recordId);

        // A transcription that failed with an unknown algorithm is reported as
        // InvalidOperationException before any transcription is looked up.
        if (record.TranscribingMeta?.Error?.Type == RecordTranscribingErrorType.AlgorithmIsUnknown)
        {
            _logger.LogWarning("Транскрибация записи {recordId} упала с неизвестным алгоритмом", recordId);
            throw new InvalidOperationException("Неизвестный алгоритм.");
        }

        var transcriptionDbos = await _transcriptionRepository.GetAllByRecordIdAsync(record.RecordId);
        // The newest result by TranscriptionCreatedAt wins; for results created at t1 < t2, the t2
        // one is returned. MaxBy yields null on an empty list, which becomes NotFoundException.
        var fullTranscriptionDbo = transcriptionDbos.MaxBy(x => x.TranscriptionCreatedAt);
        if (fullTranscriptionDbo == null)
        {
            _logger.LogWarning("Транскрипция записи {recordId} не найдена", recordId);
            throw new NotFoundException("Транскрипция записи не найдена");
        }

        return _recordTranscriptionBuilder.Build(fullTranscriptionDbo);
    }

    public async Task<RecordingPostProcessingTask> CreateWithTranscriptionAsync(Guid recordId, RecordWithTranscriptionForm form)
    {
        var validationResults = new List<ValidationResult>();
        var validationContext = new ValidationContext(form);
        // With validateAllProperties true, every data-annotation rule on the form is checked, not
        // only Required. Two failing rules with messages "A" and "B" produce ArgumentException("A;
        // B").
        if (!Validator.TryValidateObject(form, validationContext, validationResults, validateAllProperties: true))
        {
            var errorMessage = string.Join("; ", validationResults.Select(r => r.ErrorMessage));
            _logger.LogWarning("Форма записи с транскрипцией невалидна, ошибки: {ValidationResult}", errorMessage);
            throw new ArgumentException(errorMessage);
        }

        // The duplicate check runs after form validation, so an invalid form is reported even for
        // an existing id.
        if (await _recordRepository.ExistsById(recordId))
        {
            throw new InvalidOperationException($"Запись '{recordId}' уже существует");
        }

        // Создаём запись без плейсхолдер-транскрипции: готовая транскрипция явится первой и единственной.
        var recordDbo = _recordDboBuilder.BuildWithTranscription(recordId, form.Name, form.Transcription);
        await _recordRepository.AddAsync(recordDbo);
        _logger.LogInformation("Запись {recordId} создана с готовой транскрипцией", recordId);

        // Сразу добавляем готовую транскрипцию пользователя.
        var transcriptionId = Guid.NewGuid();
        var transcriptionDbo = _recordTranscriptionDboBuilder.BuildUser(recordId, transcriptionId, form.Transcription);
        await _transcriptionRepository.AddAsync(transcriptionDbo);
        _logger.LogInformation("Транскрипция {transcriptionId} добавлена для записи {recordId}", transcriptionId, recordId);

        return recordDbo;
    }

    public async Task<RecordTranscription> UpdateSpeakerInfoAsync(
        Guid recordId,
        Guid transcriptionId,
        string trackId,
        string newName,
        string? newUserKey,
        bool isRenamed)
    {
        // Both arguments are checked before any repository access.
        if (string.IsNullOrWhiteSpace(trackId))
            throw new InvalidOperationException("trackId обязателен");

        if (string.IsNullOrWhiteSpace(newName))
            throw new InvalidOperationException("newName обязателен");

        var record = await ValidateAndGetTranscriptionAsync(recordId, transcriptionId);
        // A null Transcription and a missing track both end in NotFoundException through the ??
        // throw. With FirstOrDefault, the first track with a matching Id is the one edited.
        var track = record.Transcription?.Tracks.FirstOrDefault(t => t.Id == trackId)
                    ?? throw new NotFoundException($"Дорожка '{trackId}' не найдена");

        // Only diarized tracks accept speaker changes.
        if (!track.IsDiarized)
            throw new InvalidOperationException($"Дорожка '{track.Id}' не использует разделение по спикерам");

        // The loaded result is changed in place and saved whole by UpdateAsync. The returned model
        // is built from the same object, so it shows the new values.
        track.Name = newName;
        track.SpeakerId = newUserKey;
        track.IsRenamed = isRenamed;

        await _transcriptionRepository.UpdateAsync(record);
        _logger.LogInformation("Обновлена информация о спикере дорожки '{trackId}' в транскрипции '{transcriptionId}'", trackId, transcriptionId);

        return _recordTranscriptionBuilder.Build(record);
    }

    public async Task<RecordTranscription> UpdateChunkSpeakerInfoAsync(
        Guid recordId,
        Guid transcriptionId,
        string chunkId,
        string newName,
        string? newUserKey)
    {
        // Unlike the track update, newName is not checked for blank values here.
        if (string.IsNullOrWhiteSpace(chunkId))
            throw new InvalidOperationException("chunkId обязателен");

        var record = await ValidateAndGetTranscriptionAsync(recordId, transcriptionId);
        // Chunks of all tracks are flattened, each paired with its owning track's diarization
        // flag. SingleOrDefault throws InvalidOperationException if chunks in different tracks
        // share the id, and no match gives NotFoundException.
        var match = record.Transcription?.Tracks
                        .SelectMany(t => t.Chunks, (t, c) => new {IsDiarized = t.IsDiarized, Chunk = c})
                        .SingleOrDefault(x => x.Chunk.Id == chunkId)
                    ?? throw new NotFoundException($"Чанк '{chunkId}' не найден");

        if (!match.IsDiarized)
            throw new InvalidOperationException($"Дорожка '{match.Chunk.Id}' не использует разделение по спикерам");

        // The chunk is changed in place, then the whole transcription result is saved, as in the
        // track update.
        match.Chunk.SpeakerId = newUserKey;
        match.Chunk.Name = newName;

        await _transcriptionRepository.UpdateAsync(record);
        _logger.LogInformation("Обновлена информация о спикере чанка '{chunkId}' в транскрипции '{transcriptionId}' на '{newUserKey}'", chunkId, transcriptionId, newUserKey);

        return _recordTranscriptionBuilder.Build(record);
    }

    /// <summary>
    /// Shared by both speaker updates: the record must be active, and the loaded transcription must
    /// carry the same RecordId, otherwise InvalidOperationException.
    /// </summary>
    private async Task<RecordingTranscriptionResult> ValidateAndGetTranscriptionAsync(Guid recordId, Guid transcriptionId)
    {
        await EnsureActiveRecord(recordId);
        var transcription = await _transcriptionRepository.GetById(transcriptionId);
        if (transcription.RecordId != recordId)
        {
            _logger.LogWarning("Транскрипция {transcriptionId} не принадлежит записи {recordId}", transcriptionId, recordId);
            throw new InvalidOperationException("Транскрипция не принадлежит записи");
        }

        return transcription;
    }

    public async Task<List<RecordTranscription>> GetLastTranscriptionBatchAsync(Guid[] recordIds)
    {
        // The size limit applies to the raw array before duplicates are removed, so 60 ids with
        // only 10 distinct values are still rejected.
        if (recordIds == null || recordIds.Length == 0)
        {
            throw new InvalidOperationException("Массив идентификаторов записей не может быть пустым");
        }

        if (recordIds.Length > MaxTranscriptionBatchSize)
        {
            throw new InvalidOperationException($"Размер батча должен быть не больше {MaxTranscriptionBatchSize}");
        }

        var uniqueRecordIds = recordIds.Distinct().ToList();
        _logger.LogInformation("Батчевый запрос транскрипции для {recordsCount} записей", uniqueRecordIds.Count);

        // Records and transcriptions are each fetched in one query for the whole batch. Records
        // that are deleted or missing from the result never enter activeRecordIds.
        var records = await _recordRepository.GetByIds(uniqueRecordIds);
        var activeRecordIds = records
                              .Where(r => !r.IsDeleted)
                              .Select(r => r.RecordId)
                              .ToHashSet();

        var transcriptions = await _transcriptionRepository.GetAllByRecordIdsAsync(uniqueRecordIds);
        // Transcriptions are grouped per record, keeping only the newest of each group.
        var latestTranscriptionsByRecord = transcriptions.GroupBy(t => t.RecordId)
                                                         .ToDictionary(g => g.Key, g => g.MaxBy(t => t.TranscriptionCreatedAt));

        var transcriptionsByRecord = new List<RecordTranscription>();
        // Output follows the first-occurrence order of the input. Missing, deleted or
        // untranscribed records are skipped with a warning instead of failing the batch, so the
        // list can be shorter than the input: [A, B, A] with B deleted gives only A's latest
        // transcription.
        foreach (var recordId in uniqueRecordIds)
        {
            if (!activeRecordIds.Contains(recordId))
            {
                _logger.LogWarning("Запись {recordId} не найдена", recordId);
                continue;
            }

            if (!latestTranscriptionsByRecord.TryGetValue(recordId, out var transcriptionDbo) || transcriptionDbo == null)
            {
                _logger.LogWarning("Транскрипция не найдена для записи {recordId}", recordId);
                continue;
            }

            transcriptionsByRecord.Add(_recordTranscriptionBuilder.Build(transcriptionDbo));
        }

        return transcriptionsByRecord;
    }

    /// <summary>
    /// This is the central guard: it loads by id and turns a soft-deleted record into
    /// NotFoundException.
    /// </summary>
    private async Task<RecordingPostProcessingTask> EnsureActiveRecord(Guid recordId)
    {
        var record = await _recordRepository.GetById(recordId);
        if (record.IsDeleted)
        {
            _logger.LogWarning("Запись {recordId} удалена или не найдена", recordId);
            throw new NotFoundException($"Запись {recordId} не найдена");
        }

        return record;
    }

    /// <summary>
    /// Upper bound on the length of the recordIds array accepted by GetLastTranscriptionBatchAsync.
    /// </summary>
    private const int MaxTranscriptionBatchSize = 50;

    private readonly IRecordingPostProcessingTaskRepository _recordRepository;
    private readonly IRecordingTranscriptionResultRepository _transcriptionRepository;
    private readonly IRecordingPostProcessingTaskBuilder _recordDboBuilder;
    private readonly IRecordTranscriptionBuilder _recordTranscriptionBuilder;
    private readonly IRecordingTranscriptionResultBuilder _recordTranscriptionDboBuilder;
    private readonly IRecordFileDrive2Initializer _recordFileDrive2Initializer;
    private readonly ILogger<SpeechCoreRecordService> _logger;
}
