/*
 * Finds the stored summarization result for a recording task and passes it, or null, to the
 * summarization builder. For the Short type it first tries the task's SummarizationMeta and
 * SummarizationParameters, then falls back to the processing pipeline step that matches the
 * requested type. Both lookups return null when the step has not succeeded. Both throw when the
 * step reports Success but the repository has no result for its task id.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
using TelnoVik.Talk.SpeechCore.Transcript.Models;
using TelnoVik.Talk.SpeechCore.Transcript.Repositories;
using TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services;

internal class RecordSummarizationProvider : IRecordSummarizationProvider
{
    public RecordSummarizationProvider(IRecordingSummarizationResultRepository summarizationRepository, IRecordSummarizationBuilder recordSummarizationBuilder, ILogger<RecordSummarizationProvider> logger)
    {
        _summarizationRepository = summarizationRepository;
        _recordSummarizationBuilder = recordSummarizationBuilder;
        _logger = logger;
    }

    /// <summary>
    /// The builder always receives the result, even when it is null. So the builder, not this
    /// method, decides what an absent summary looks like to callers.
    /// </summary>
    public async Task<RecordSummarization> FindAsync(RecordingPostProcessingTask record, SummaryType summaryType)
    {
        RecordingSummarizationResult? summarizationResult = null;
        if (summaryType == SummaryType.Short)
        {
            // If the meta-based lookup returns null (meta not successful, or parameters not
            // Short), the null-coalescing assignment below runs the pipeline lookup for Short as
            // well.
            summarizationResult = await FindV1Async(record);
        }

        summarizationResult ??= await FindV2Async(record, summaryType);
        _logger.LogInformation("RecordId: {RecordId} поиск саммари типа {SummaryType}, результат найден: {Found}", record.RecordId, summaryType, summarizationResult != null);
        return _recordSummarizationBuilder.Build(summarizationResult, record, summaryType);
    }

    private async Task<RecordingSummarizationResult?> FindV1Async(RecordingPostProcessingTask record)
    {
        // Both conditions are needed. For example, a successful meta whose parameters say Protocol
        // gives null here, so Short is then looked up through the pipeline instead.
        if (record.SummarizationMeta is not { Status: ProcessingStepStatus.Success } ||
            record.SummarizationParameters?.Type != SummaryType.Short)
            return null;

        var markupResult = await _summarizationRepository.GetByTaskIdAsync(record.SummarizationMeta.SummaryTaskId);
        if (markupResult == null)
        {
            _logger.LogError("RecordId: {RecordId} статус Summarization Short = Success, но результат саммари не найден", record.RecordId);
            // A Success status with no stored result is treated as an inconsistent state and
            // raised as an error, rather than reported as "no summary yet".
            throw new InvalidOperationException("Результат саммари записи не найден");
        }

        return markupResult;
    }

    private async Task<RecordingSummarizationResult?> FindV2Async(RecordingPostProcessingTask record, SummaryType summaryType)
    {
        var processingStep = FindProcessingStep(record, summaryType);
        // Returns null when the step is missing, not yet successful, or has no TaskId. Only a
        // successful step with an id reaches the repository.
        if (processingStep is not { Status: ProcessingStepStatus.Success, TaskId: not null })
            return null;

        var summarizationResult = await _summarizationRepository.GetByTaskIdAsync(processingStep.TaskId.Value);
        if (summarizationResult == null)
        {
            _logger.LogError("RecordId: {RecordId} статус Summarization {SummaryType} = Success, но результат саммари не найден", record.RecordId, summaryType);
            throw new InvalidOperationException("Результат саммари записи не найден");
        }

        return summarizationResult;
    }

    private static ProcessingStep? FindProcessingStep(RecordingPostProcessingTask record, SummaryType summaryType)
    {
        // Only the first step of each type in the pipeline is considered. Any SummaryType other
        // than these three throws, and FindAsync reaches this for every type it is given.
        ProcessingStep? processingStep = summaryType switch
        {
            SummaryType.Short => record.ProcessingPipeline.OfType<SummarizationShortProcessingStep>().FirstOrDefault(),
            SummaryType.Protocol => record.ProcessingPipeline.OfType<SummarizationProtocolProcessingStep>().FirstOrDefault(),
            SummaryType.ShortWithHighlights => record.ProcessingPipeline.OfType<SummarizationShortWithHighlightsProcessingStep>().FirstOrDefault(),
            _ => throw new ArgumentOutOfRangeException(nameof(summaryType))
        };

        return processingStep;
    }

    private readonly IRecordingSummarizationResultRepository _summarizationRepository;
    private readonly IRecordSummarizationBuilder _recordSummarizationBuilder;
    private readonly ILogger<RecordSummarizationProvider> _logger;
}
