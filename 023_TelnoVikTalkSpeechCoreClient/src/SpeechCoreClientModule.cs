/*
 * Registers the SpeechCore client services as singletons. Each registration passes a real
 * implementation, a Noop fallback and values read from SpeechCoreConfiguration to
 * RegisterOptOnPremSingleton, which picks the instance. The service URL feeds the post-processing,
 * client, recognizer and summarization registrations; the S3 settings feed storage.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.KonturInfrastructure;
using TelnoVik.Talk.S3;
using TelnoVik.Talk.SpeechCore.Common.Configuration;
using TelnoVik.Talk.SpeechCore.Transcript.Services;
using TelnoVik.Talk.SpeechCoreClient.Recognition;
using TelnoVik.Talk.SpeechCoreClient.Storage;
using TelnoVik.Talk.SpeechCoreClient.Summarization;

namespace TelnoVik.Talk.SpeechCoreClient;

/// <summary>
/// DependsOn lists KonturInfrastructureModule and S3Module, whose registrations the factories below
/// resolve.
/// </summary>
[DependsOn(typeof(KonturInfrastructureModule), typeof(S3Module))]
public class SpeechCoreClientModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // A factory lambda given to AddSingleton runs once, on first resolution, so the
        // configuration is read then and not at registration time.
        dependencies.AddSingleton<ISpeechCorePostProcessingService>(provider => provider.RegisterOptOnPremSingleton<ISpeechCorePostProcessingService, SpeechCorePostProcessingService, NoopSpeechCorePostProcessingService>(provider.GetRequiredService<SpeechCoreConfiguration>().ServiceUrl));
        dependencies.AddSingleton<ISpeechCoreClient>(provider => provider.RegisterOptOnPremSingleton<ISpeechCoreClient, SpeechCoreClient, NoopSpeechCoreClient>(provider.GetRequiredService<SpeechCoreConfiguration>().ServiceUrl));
        // Storage has two real candidates, Drive and S3, before the Noop one. It gets the four S3
        // values (URL, bucket, access key, secret key) instead of the service URL.
        dependencies.AddSingleton<ISpeechCoreStorage>(provider => provider.RegisterOptOnPremSingleton<ISpeechCoreStorage, DriveSpeechCoreStorage, S3SpeechCoreStorage, NoopSpeechCoreStorage>(provider.GetRequiredService<SpeechCoreConfiguration>().S3.Url, provider.GetRequiredService<SpeechCoreConfiguration>().S3.BucketName, provider.GetRequiredService<SpeechCoreConfiguration>().S3.AccessKey, provider.GetRequiredService<SpeechCoreConfiguration>().S3.SecretKey));

        dependencies.AddSingleton<ILongRunningRecognizerProvider>(provider => provider.RegisterOptOnPremSingleton<ILongRunningRecognizerProvider, LongRunningRecognizerProvider, NoopLongRunningRecognizerProvider>(provider.GetRequiredService<SpeechCoreConfiguration>().ServiceUrl));
        dependencies.AddSingleton<ISpeechCoreSummarizationProvider>(provider => provider.RegisterOptOnPremSingleton<ISpeechCoreSummarizationProvider, SpeechCoreSummarizationProvider, NoopSpeechCoreSummarizationProvider>(provider.GetRequiredService<SpeechCoreConfiguration>().ServiceUrl));
        // Registered directly with no Noop fallback, so it is built the same way in every
        // deployment.
        dependencies.AddSingleton<IRecordFileDrive2Initializer, RecordFileDrive2Initializer>();
    }
}
