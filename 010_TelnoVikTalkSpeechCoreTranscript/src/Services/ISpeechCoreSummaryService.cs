/*
 * Summary operations of the transcript module. It fetches the latest summary for one record or for
 * a batch of record and type pairs, and requests or retries summaries for lists of types. It also
 * hides or unhides a whole summary or one chunk.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Models;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services;

public interface ISpeechCoreSummaryService
{
    /// <summary>
    /// The summary type may be null here, while the batch form requires a type for each record.
    /// </summary>
    Task<RecordSummarization> GetLastSummaryAsync(Guid recordId, SummaryType? summaryType = null);
    Task<GetLastSummaryBatchResponse> GetLastSummaryBatchAsync(IReadOnlyCollection<(Guid RecordId, SummaryType SummaryType)> items);

    Task CreateSummaryAsync(Guid recordId, List<SummaryType> summaryTypes);
    Task<int> RetrySummaryAsync(List<Guid> recordIds, List<SummaryType> summaryTypes);

    Task RetrySummaryByRecordAsync(Guid recordId, List<SummaryType> summaryTypes);

    Task<SummarizationHiddenStatus> UpdateHiddenStatusAsync(Guid recordId, Guid summaryId, bool isHidden, string? hiddenBy, string? hiddenReason);
    /// <summary>
    /// The chunk variant adds an integer index, since stored chunks carry no id.
    /// </summary>
    Task<SummarizationHiddenStatus> UpdateChunkHiddenStatusAsync(Guid recordId, Guid summaryId, int chunkIndex, bool isHidden, string? hiddenBy, string? hideReason);
}
