/*
 * Registers the speech-core persistence and services with the container after its Mongo, client
 * and transcript dependencies. The Transcription entity is mapped into the Mongo context with a
 * versioned repository. ITranscriptionService resolves to TranscriptionsService, so
 * NoopTranscriptionService is not used here. Each of the three export interfaces gets its own
 * implementation, and every registration is a singleton.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.SpeechCore.Entities;
using TelnoVik.Talk.SpeechCore.Maps;
using TelnoVik.Talk.SpeechCore.Services;
using TelnoVik.Talk.SpeechCore.Transcript;
using TelnoVik.Talk.SpeechCoreClient;

namespace TelnoVik.Talk.SpeechCore
{
    [DependsOn(typeof(MongoDbModule), typeof(SpeechCoreClientModule), typeof(TranscriptModule))]
    public class SpeechCoreModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            // TryAddEntity puts the Transcription mapping into the Mongo context, and the version
            // repository for Transcription is registered alongside it.
            dependencies
                .ConfigureMongoDbContext(builder => builder.TryAddEntity<Transcription, TranscriptionMap>(dependencies))
                .AddSingleton<IVersionRepository<Transcription>, VersionRepository<Transcription>>();

            dependencies.AddSingleton<ITranscriptionService, TranscriptionsService>();
            dependencies.AddSingleton<ITranscriptionExportService, TranscriptionSpeechcoreExportService>();
            dependencies.AddSingleton<IShortSummaryExportService, ShortSummarySpeechcoreExportService>();
            dependencies.AddSingleton<IProtocolExportService, ProtocolSpeechcoreExportService>();
        }
    }
}
