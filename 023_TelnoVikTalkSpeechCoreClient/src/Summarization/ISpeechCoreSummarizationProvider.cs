/*
 * Declares summarization tied to a transcription task: start building a summary from the task id,
 * then fetch the result, which may be null.
 */
using SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Requests.V2;
using SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Responses.V2;

namespace TelnoVik.Talk.SpeechCoreClient.Summarization;

public interface ISpeechCoreSummarizationProvider
{
    Task CreateFromTranscriptionTaskAsync(Guid taskId, CreateSummaryFromTranscriptionDto form);
    Task<SummarizationResultDto?> GetProcessingResultAsync(Guid taskId);
}
