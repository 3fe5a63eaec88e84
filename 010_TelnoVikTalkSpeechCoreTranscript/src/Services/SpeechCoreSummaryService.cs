/*
 * Service for record summaries. It loads records through the record repository and rejects any
 * flagged as deleted. It then reads summaries through the provider, or writes pipeline steps and
 * hidden flags through the repositories. Create writes a step for every requested type, while
 * retry updates only steps the record already has. Hiding checks that the summary belongs to the
 * record before anything is written.
 */
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
using TelnoVik.Talk.SpeechCore.Transcript.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Models;
using TelnoVik.Talk.SpeechCore.Transcript.Repositories;
namespace TelnoVik.Talk.SpeechCore.Transcript.Services;
internal class SpeechCoreSummaryService
    : ISpeechCoreSummaryService
{
    private readonly IRecordingPostProcessingTaskRepository _recordRepository;
    private readonly IRecordingSummarizationResultRepository _summarizationRepository;
    private readonly IRecordSummarizationProvider _summarizationProvider;
    private readonly ILogger<SpeechCoreSummaryService> _logger;
    public SpeechCoreSummaryService(
        IRecordingPostProcessingTaskRepository recordRepository,
        IRecordingSummarizationResultRepository summarizationRepository,
        IRecordSummarizationProvider summarizationProvider,
        ILogger<SpeechCoreSummaryService> logger)
    {
        _recordRepository = recordRepository;
        _summarizationRepository = summarizationRepository;
        _summarizationProvider = summarizationProvider;
        _logger = logger;
    }
    public async Task<RecordSummarization> GetLastSummaryAsync(
        Guid recordId,
        SummaryType? summaryType = null)
    {
        var record = await EnsureActiveRecord(recordId);
        // Type defaults to Short, and the provider's result is returned even without a SummaryId,
        // unlike the batch read.
        return await _summarizationProvider.FindAsync(record, summaryType ?? SummaryType.Short);
    }
    public async Task<GetLastSummaryBatchResponse> GetLastSummaryBatchAsync(
        IReadOnlyCollection<(Guid RecordId, SummaryType SummaryType)> items)
    {
        // Duplicate record ids collapse so each record is fetched once: items (A, Short), (A,
        // Short), (B, Short) request two ids, and the log shows 2 of 3.
        var uniqueRecordIds = items.Select(r => r.RecordId)
                                   .Distinct()
                                   .ToList();
        _logger.LogInformation("Поиск {UniqueCount} записей для батча {TotalCount}",
                               uniqueRecordIds.Count, items.Count);
        var recordingParams = await _recordRepository.GetByIds(uniqueRecordIds);
        // Deleted records are dropped here, so their items fall into the not-found branch below.
        // ToDictionary throws if two documents share a RecordId.
        var records = recordingParams
                         .Where(r => !r.IsDeleted)
                         .ToDictionary(r => r.RecordId);
        var summaries = new List<RecordSummarization>();
        // Iterates the original items, so output keeps request order and a pair listed twice is
        // returned twice; provider calls run one after another.
        foreach (var item in items)
        {
            if (!records.TryGetValue(item.RecordId, out var record))
            {
                _logger.LogInformation("Запись {RecordId} не найдена", item.RecordId);
                continue;
            }
            var summary = await _summarizationProvider.FindAsync(record, item.SummaryType);
            // A summary without a SummaryId counts as absent and is left out of the response.
            if (!summary.SummaryId.HasValue)
            {
                _logger.LogInformation("У записи {RecordId} нет саммари типа {SummaryType}",
                                       item.RecordId, item.SummaryType);
                continue;
            }
            summaries.Add(summary);
        }
        return new GetLastSummaryBatchResponse { Summaries = summaries.ToArray() };
    }
    public async Task CreateSummaryAsync(
        Guid recordId,
        List<SummaryType> summaryTypes)
    {
        // Only the record is checked: types are not deduplicated or checked for in-progress steps,
        // so each listed type, repeats included, reaches CreateProcessingStepAsync in order.
        await EnsureActiveRecord(recordId);
        _logger.LogInformation("Создание шагов пайплайна для {RecordId}, типы саммари: {SummaryTypes}",
                               recordId, summaryTypes);
        foreach (var summaryType in summaryTypes)
        {
            var processingStep = summaryType.ToProcessingStep();
            await _recordRepository.CreateProcessingStepAsync(recordId, processingStep);
        }
    }
    public async Task<int> RetrySummaryAsync(
        List<Guid> recordIds,
        List<SummaryType> summaryTypes)
    {
        // Missing and deleted ids are dropped without error; the log below counts requested ids,
        // not records found.
        var records = (await _recordRepository.GetByIds(recordIds))
                      .Where(r => !r.IsDeleted)
                      .ToList();
        _logger.LogInformation("Повторный запуск шагов пайплайна для {Count} записей, типы саммари: {SummaryTypes}",
                               recordIds.Count, summaryTypes);
        // Returns the number of active records found, not the number of steps updated.
        return await RetrySummariesForRecords(records, summaryTypes);
    }
    public async Task RetrySummaryByRecordAsync(
        Guid recordId,
        List<SummaryType> summaryTypes)
    {
        // Rejects a null or empty type list before any repository access.
        if (summaryTypes == null || summaryTypes.Count == 0)
        {
            throw new ArgumentException("summaryTypes не может быть пустым");
        }
        var record = await EnsureActiveRecord(recordId);
        // Types without a step do not block; an existing InProgress or Pending step for any
        // requested type aborts the whole retry.
        var isSummarizationInProgress = summaryTypes.Any(t =>
        {
            var step = record.FindProcessingStep(t);
            return step is { Status: ProcessingStepStatus.InProgress or ProcessingStepStatus.Pending };
        });
        if (isSummarizationInProgress)
        {
            _logger.LogWarning("Суммаризация записи {RecordId} уже выполняется", recordId);
            throw new InvalidOperationException("Суммаризация записи уже выполняется");
        }
        _logger.LogInformation("Повторный запуск шагов пайплайна для записи {RecordId}, типы саммари: {SummaryTypes}",
                               recordId, summaryTypes);
        // A one-element collection lets the single record share the retry loop, which skips types
        // lacking a step.
        await RetrySummariesForRecords([record], summaryTypes);
    }
    public async Task<SummarizationHiddenStatus> UpdateHiddenStatusAsync(
        Guid recordId,
        Guid summaryId,
        bool isHidden,
        string hiddenBy,
        string hiddenReason)
    {
        var record = await EnsureActiveRecord(recordId);
        var summarization = await _summarizationRepository.GetById(summaryId.ToString())
                         ?? throw new NotFoundException($"Саммари {summaryId} не найдено");
        // Stops a summary belonging to one record from being changed through another record's id.
        if (summarization.RecordId != record.RecordId)
        {
            _logger.LogWarning("Саммари {SummaryId} не принадлежит записи {RecordId}", summaryId, recordId);
            throw new ArgumentException($"Саммари {summaryId} не принадлежит записи {recordId}");
        }
        // Validation runs only after both lookups succeed, so a missing record or summary is
        // reported before a missing reason or author.
        ValidateHiddenArguments(isHidden, hiddenBy, hiddenReason);
        var hiddenStatus = BuildHiddenStatus(isHidden, hiddenBy, hiddenReason);
        await _summarizationRepository.UpdateHiddenStatusAsync(summaryId, hiddenStatus);
        _logger.LogInformation(
            "Саммари {SummaryId} записи {RecordId}: статус скрытия обновлён на {IsHidden}",
            summaryId, recordId, isHidden);
        return new SummarizationHiddenStatus
        {
            HiddenStatus = hiddenStatus,
        };
    }
    public async Task<SummarizationHiddenStatus> UpdateChunkHiddenStatusAsync(
        Guid recordId,
        Guid summaryId,
        int chunkIndex,
        bool isHidden,
        string hiddenBy,
        string hiddenReason)
    {
        var record = await EnsureActiveRecord(recordId);
        var summary = await _summarizationRepository.GetById(summaryId.ToString())
                      ?? throw new NotFoundException($"Саммари {summaryId} не найдено");
        if (summary.RecordId != record.RecordId)
        {
            _logger.LogWarning("Саммари {SummaryId} не принадлежит записи {RecordId}", summaryId, recordId);
            throw new ArgumentException($"Саммари {summaryId} не принадлежит записи {recordId}");
        }
        // Valid indexes run from 0 to Length - 1: with three chunks, 2 passes and 3 throws.
        if (chunkIndex < 0 || chunkIndex >= summary.Chunks.Length)
        {
            _logger.LogWarning("Индекс чанка {ChunkIndex} вне диапазона саммари {SummaryId}", chunkIndex, summaryId);
            throw new ArgumentOutOfRangeException(nameof(chunkIndex), "Chunk index is out of range");
        }
        ValidateHiddenArguments(isHidden, hiddenBy, hiddenReason);
        var hiddenStatus = BuildHiddenStatus(isHidden, hiddenBy, hiddenReason);
        await _summarizationRepository.UpdateChunkHiddenStatusAsync(summary.SummaryId, chunkIndex, hiddenStatus);
        _logger.LogInformation(
            "Саммари {SummaryId} записи {RecordId}: статус скрытия чанка {ChunkIndex} обновлён на {IsHidden}",
            summaryId, recordId, chunkIndex, isHidden);
        return new SummarizationHiddenStatus
        {
            HiddenStatus = hiddenStatus,
        };
    }
    private async Task<RecordingPostProcessingTask> EnsureActiveRecord(Guid recordId)
    {
        var record = await _recordRepository.GetById(recordId);
        // A record flagged as deleted is reported to callers as not found.
        if (record.IsDeleted)
        {
            _logger.LogWarning("Запись {RecordId} удалена или не найдена", recordId);
            throw new NotFoundException($"Запись {recordId} не найдена");
        }
        return record;
    }
    /// <summary>
    /// Updates steps only for types the record already has, so a retry never adds a step.
    /// </summary>
    private async Task<int> RetrySummariesForRecords(
        ICollection<RecordingPostProcessingTask> records,
        ICollection<SummaryType> summaryTypes)
    {
        // Repeated types collapse so each step is updated once per record; the caller's list is
        // left untouched because a new list replaces the parameter.
        summaryTypes = summaryTypes.Distinct().ToList();
        foreach (var record in records)
        {
            foreach (var summaryType in summaryTypes)
            {
                if (record.FindProcessingStep(summaryType) == null)
                {
                    _logger.LogInformation("У записи {RecordId} нет шага {SummaryType}, пропуск",
                                           record.RecordId, summaryType);
                    continue;
                }
                await _recordRepository.UpdateProcessingStepAsync(record.RecordId, summaryType.ToProcessingStep());
                _logger.LogInformation("У записи {RecordId} обновлён шаг {SummaryType}",
                                       record.RecordId, summaryType);
            }
        }
        // Counts every record handled, even if all of its types were skipped: two records with no
        // matching steps still return 2.
        return records.Count;
    }
    /// <summary>
    /// Unhiding needs no author or reason. Hiding needs both non-empty, with the reason checked
    /// first; whitespace-only text passes IsNullOrEmpty.
    /// </summary>
    private static void ValidateHiddenArguments(bool isHidden, string? hiddenBy, string? hiddenReason)
    {
        if (!isHidden)
        {
            return;
        }
        if (string.IsNullOrEmpty(hiddenReason))
        {
            throw new ArgumentException("Не указана причина скрытия");
        }
        if (string.IsNullOrEmpty(hiddenBy))
        {
            throw new ArgumentException("Не указан автор скрытия");
        }
    }
    /// <summary>
    /// On unhide, author, reason and time are null, so the new status keeps no earlier hiding
    /// details; HiddenAt is the server's UTC time.
    /// </summary>
    private static RecordSummarizationHiddenStatus BuildHiddenStatus(
        bool isHidden,
        string? hiddenBy,
        string? hiddenReason) =>
        new()
        {
            IsHidden = isHidden,
            HiddenBy = isHidden ? hiddenBy : null,
            HiddenReason = isHidden ? hiddenReason : null,
            HiddenAt = isHidden ? DateTime.UtcNow : null,
        };
}
