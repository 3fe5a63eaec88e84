/*
 * Defines two DI modules, both declared as depending on the MongoDB module. TranscriptModule
 * registers Mongo maps for the post-processing task, transcription result and summarization
 * result, then their repositories, the summarization provider, the builders and the record and
 * summary services. TranscriptOnPremModule separately registers the map and repository for on-prem
 * license tokens, so a host opts into that storage only by including this module.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.OnPrem;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Records;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Summarizations;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.Transcriptions;
using TelnoVik.Talk.SpeechCore.Transcript.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Maps;
using TelnoVik.Talk.SpeechCore.Transcript.Repositories;
using TelnoVik.Talk.SpeechCore.Transcript.Services;
using TelnoVik.Talk.SpeechCore.Transcript.Services.Builders;

namespace TelnoVik.Talk.SpeechCore.Transcript;

[DependsOn(typeof(MongoDbModule))]
public class TranscriptModule : IModule
{
    /// <summary>
    /// Every registration here is a singleton, so each implementation and everything it injects
    /// lives for the container's lifetime. Dependencies they take must therefore not be scoped.
    /// </summary>
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.TryRegisterTranscriptMongoMap<RecordingPostProcessingTask, RecordingPostProcessingTaskMap>();
        dependencies.TryRegisterTranscriptMongoMap<RecordingTranscriptionResult, RecordingTranscriptionResultMap>();
        dependencies.TryRegisterTranscriptMongoMap<RecordingSummarizationResult, RecordingSummarizationResultMap>();

        dependencies.AddSingleton<IRecordingPostProcessingTaskRepository, RecordingPostProcessingTaskRepository>();
        dependencies.AddSingleton<IRecordingTranscriptionResultRepository, RecordingTranscriptionResultRepository>();
        dependencies.AddSingleton<IRecordingSummarizationResultRepository, RecordingSummarizationResultRepository>();

        // The provider needs the summarization repository and summary builder registered alongside
        // it. With AddSingleton, a later registration of the same interface elsewhere would be the
        // one resolved for a single instance.
        dependencies.AddSingleton<IRecordSummarizationProvider, RecordSummarizationProvider>();

        dependencies.AddSingleton<IRecordSummarizationBuilder, RecordSummarizationBuilder>();
        dependencies.AddSingleton<IRecordingPostProcessingTaskBuilder, RecordingPostProcessingTaskBuilder>();
        dependencies.AddSingleton<IRecordTranscriptionBuilder, RecordTranscriptionBuilder>();
        dependencies.AddSingleton<IRecordingTranscriptionResultBuilder, RecordingTranscriptionResultBuilder>();
        dependencies.AddSingleton<IRecordingSummarizationResultBuilder, RecordingSummarizationResultBuilder>();

        dependencies.AddSingleton<ISpeechCoreRecordService, SpeechCoreRecordService>();
        dependencies.AddSingleton<ISpeechCoreSummaryService, SpeechCoreSummaryService>();
    }
}

[DependsOn(typeof(MongoDbModule))]
public class TranscriptOnPremModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // License token storage is kept out of TranscriptModule, so only hosts that add this
        // module get it.
        dependencies.TryRegisterTranscriptMongoMap<OnPremLicenseToken, OnPremLicenseTokenMap>();

        dependencies.AddSingleton<IOnPremLicenseTokenRepository, OnPremLicenseTokenRepository>();
    }
}
