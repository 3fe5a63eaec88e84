// Stand-in for SpeechCore.Api's speech-to-text facade contract: the client interfaces and their DTOs.
namespace SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.SpeechToTextApi
{
    using global::SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.FastPostProcessor.Requests;
    using global::SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Requests;
    using global::SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Responses;
    using global::SpeechCore.Api.SpeechCore.SpeechToText.Models.Transcriptions;

    public interface ILongRunningRecognizer
    {
        Task<LongRunningRecognitionTask> RecognizeAsync(LongRunningRecognitionTaskForm taskForm);
        Task<LongRunningRecognitionTask> GetTaskAsync(Guid taskId);
        Task<string> PrepareMediaDrive2PathAsync(string fileName, int daysToLive);
    }

    public interface IRecognitionPostProcessor
    {
        Task<TranscriptionWithId[]> ProcessAsync(RecognitionPostProcessorRequestDto request);
    }
}

namespace SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Requests
{
    public class LongRunningRecognitionTaskForm
    {
    }
}

namespace SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Responses
{
    using global::SpeechCore.Api.SpeechCore.SpeechToText.Models.LongRunningTasks;

    public class LongRunningRecognitionTask
    {
        public LongRunningRecognitionTaskStatus Status { get; set; }
    }
}

namespace SpeechCore.Api.SpeechCore.SpeechToText.Models.LongRunningTasks
{
    public enum LongRunningRecognitionTaskStatus
    {
        Error,
        Done,
    }
}

namespace SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.FastPostProcessor.Requests
{
    using global::SpeechCore.Api.SpeechCore.SpeechToText.Models.Configs.Postprocessing;
    using global::SpeechCore.Api.SpeechCore.SpeechToText.Models.Transcriptions;

    public class RecognitionPostProcessorRequestDto
    {
        public string Channel { get; set; } = null!;
        public TranscriptionWithId[] Transcriptions { get; set; } = [];
        public PostProcessingConfig PostProcessingConfig { get; set; } = null!;
    }
}

namespace SpeechCore.Api.SpeechCore.SpeechToText.Models.Configs.Postprocessing
{
    public class PostProcessingConfig
    {
        public PostProcessingStep[] PostProcessingSteps { get; set; } = [];
    }

    public class PostProcessingStep
    {
        public PostProcessingStepType Type { get; set; }
        public TimeSpan Timeout { get; set; }
        public string? AlgorithmName { get; set; }
    }

    public enum PostProcessingStepType
    {
        Pcr,
        Itn,
    }
}

namespace SpeechCore.Api.SpeechCore.SpeechToText.Models.Transcriptions
{
    public class TranscriptionWithId
    {
        public string Id { get; set; } = null!;
        public TranscriptionResult Transcription { get; set; } = null!;
    }

    public class TranscriptionResult
    {
        public TranscriptionTrack[] Tracks { get; set; } = [];
    }

    public class TranscriptionTrack
    {
        public TranscriptionChunk[] Chunks { get; set; } = [];
    }

    public class TranscriptionChunk
    {
        public TranscriptionAlternative[] Alternatives { get; set; } = [];
    }

    public class TranscriptionAlternative
    {
        public string Transcript { get; set; } = null!;
        public TranscriptionWord[] Words { get; set; } = [];
    }

    public class TranscriptionWord
    {
    }
}
