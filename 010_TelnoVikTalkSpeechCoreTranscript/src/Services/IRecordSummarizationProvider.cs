/*
 * Looks up the summary of one summary type for a task document and returns a nullable result.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Models;

namespace TelnoVik.Talk.SpeechCore.Transcript.Services;

public interface IRecordSummarizationProvider
{
    Task<RecordSummarization?> FindAsync(RecordingPostProcessingTask record, SummaryType summaryType);
}
