// Stand-in for SpeechCore.Api's summarization facade contract: the client interface and its DTOs.
namespace SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.SummarizationApi
{
    using global::SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Requests.V2;
    using global::SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Responses.V2;

    public interface ISummarizationV2
    {
        Task CreateFromTranscriptionTaskAsync(Guid taskId, CreateSummaryFromTranscriptionDto form);
        Task<SummarizationResultDto> GetProcessingResultAsync(Guid taskId);
    }
}

namespace SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Requests.V2
{
    public class CreateSummaryFromTranscriptionDto
    {
    }
}

namespace SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Responses.V2
{
    public class SummarizationResultDto
    {
        public SummarizationResultStatus Status { get; set; }
    }

    public enum SummarizationResultStatus
    {
        Done,
    }
}
