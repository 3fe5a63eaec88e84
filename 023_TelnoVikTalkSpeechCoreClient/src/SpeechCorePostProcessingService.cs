/*
 * Sends transcripts to the SpeechCore post-processor and maps the results back to local models.
 * The constructor checks the service URL, builds one portal session provider and one client for
 * the service's fixed address. Each PostProcessing call fetches a session into
 * _currentPortalSession, and the client reads that field when it sends the request. Any failure
 * invalidates the session, logs the error and rethrows it.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.KonturInfrastructure.Services;
using TelnoVik.Talk.SpeechCore.Common.Configuration;
using TelnoVik.Talk.SpeechCoreClient.Extensions;
using TelnoVik.Talk.SpeechCoreClient.Models.PostProcessing;

using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide;
using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide.Topology;
using SpeechCore.Api.SpeechCore.Api.Public.Client;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.FastPostProcessor.Requests;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.SpeechToTextApi;
using SpeechCore.Api.SpeechCore.SpeechToText.Models.Configs.Postprocessing;

namespace TelnoVik.Talk.SpeechCoreClient;

internal class SpeechCorePostProcessingService : ISpeechCorePostProcessingService
{
    public SpeechCorePostProcessingService(SpeechCoreConfiguration speechCoreConfiguration, PortalServiceConfiguration portalServiceConfiguration, IPortalSessionProviderFactory portalSessionProviderFactory, ILogger<SpeechCorePostProcessingService> logger)
    {
        // Checking the URL here makes a missing ServiceUrl fail when the singleton is first
        // resolved, not on the first request; the message names the SpeechCoreSettings:ServiceUrl
        // key.
        if (string.IsNullOrWhiteSpace(speechCoreConfiguration.ServiceUrl))
            throw new ConfigurationException("Настройка SpeechCoreSettings:ServiceUrl не заполнена");
        _speechCoreConfiguration = speechCoreConfiguration;
        _portalServiceConfiguration = portalServiceConfiguration;
        _logger = logger;

        _sessionProvider = portalSessionProviderFactory.CreateForPortalUser();
        // The client is created before any session exists; its settings lambda reads
        // _currentPortalSession only when invoked, so it sees the value stored by the latest
        // PostProcessing call.
        _postProcessorClient = InitPostProcessorClient();
    }

    /// <summary>
    /// Steps are sent in the order given, so passing Pcr then Itn asks for that order; passing no
    /// types sends an empty step list.
    /// </summary>
    public async Task<PostProcessingTranscript[]> PostProcessing(PostProcessingTranscript[] transcripts, params PostProcessingType[] postProcessingTypes)
    {
        try
        {
            // Must run before ProcessAsync, because the client takes SessionId from this field and
            // would otherwise send the previous session, or null on the first call.
            _currentPortalSession = await _sessionProvider.GetSession();
            var request = new RecognitionPostProcessorRequestDto
                { Channel = "talk", Transcriptions = transcripts.ToSpeechCoreTranscripts(), PostProcessingConfig = new PostProcessingConfig { PostProcessingSteps = postProcessingTypes.Select(GetPostProcessingStep).ToArray() } };
            var postProcessingResults = await _postProcessorClient.ProcessAsync(request);
            return postProcessingResults.ToPostProcessingTranscripts();
        }
        catch (Exception e)
        {
            // Invalidating on any exception, including mapping errors after a successful call,
            // forces the next call to fetch a fresh session.
            _sessionProvider.InvalidateSession();
            _logger.LogError(e, "Ошибка при выполнении постобработки");
            throw;
        }
    }

    /// <summary>
    /// Each step takes its timeout and algorithm name from the matching PostProcessor section of
    /// the configuration; any value other than Pcr or Itn throws ArgumentOutOfRangeException.
    /// </summary>
    private PostProcessingStep GetPostProcessingStep(PostProcessingType postProcessingType)
    {
        return postProcessingType switch
        {
            PostProcessingType.Pcr => new PostProcessingStep
                { Type = PostProcessingStepType.Pcr, Timeout = _speechCoreConfiguration.PostProcessor.Pcr.Timeout, AlgorithmName = _speechCoreConfiguration.PostProcessor.Pcr.AlgorithmName },
            PostProcessingType.Itn => new PostProcessingStep
                { Type = PostProcessingStepType.Itn, Timeout = _speechCoreConfiguration.PostProcessor.Itn.Timeout, AlgorithmName = _speechCoreConfiguration.PostProcessor.Itn.AlgorithmName },
            _ => throw new ArgumentOutOfRangeException(nameof(postProcessingType), postProcessingType, null)
        };
    }

    private IRecognitionPostProcessor InitPostProcessorClient()
    {
        // FixedTopology with one entry points every request at the configured ServiceUrl.
        var clientSettings = new ClientSettings(new FixedTopology([_speechCoreConfiguration.ServiceUrl]));
        return ServiceFacadeFactory.CreateWithoutTracing<IRecognitionPostProcessor>(() => new()
        {
            ApiKey = _portalServiceConfiguration.PortalApiKey,
            SessionId = _currentPortalSession
        }, clientSettings);
    }

    private readonly ILogger<SpeechCorePostProcessingService> _logger;
    private readonly PortalServiceConfiguration _portalServiceConfiguration;

    private readonly SpeechCoreConfiguration _speechCoreConfiguration;
    private readonly IPortalSessionProvider _sessionProvider;
    private readonly IRecognitionPostProcessor _postProcessorClient;

    /// <summary>
    /// Written on every PostProcessing call and read by the client's settings lambda.
    /// </summary>
    private string? _currentPortalSession;
}
