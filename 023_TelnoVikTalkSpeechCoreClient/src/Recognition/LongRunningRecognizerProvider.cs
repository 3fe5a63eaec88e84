/*
 * Runs long-running speech recognition calls through a single client that is built once in the
 * constructor. Each call first fetches a portal session and stores it in a field. The client's
 * auth callback reads that field together with the portal API key. Any failure invalidates the
 * session before the exception is rethrown, so the next call fetches a fresh one.
 */
using System;
using System.Threading.Tasks;

using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide;
using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide.Topology;
using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.Common.Auth;
using SpeechCore.Api.SpeechCore.Api.Public.Client;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Requests;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Responses;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.SpeechToTextApi;

using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.SpeechCore.Common.Configuration;

using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.KonturInfrastructure.Services;

namespace TelnoVik.Talk.SpeechCoreClient.Recognition;

internal class LongRunningRecognizerProvider : ILongRunningRecognizerProvider
{
    public LongRunningRecognizerProvider(PortalServiceConfiguration portalServiceConfiguration, SpeechCoreConfiguration speechCoreConfiguration, IPortalSessionProviderFactory portalSessionProviderFactory)
    {
        // A missing or whitespace-only URL fails construction before any session provider or
        // client is created.
        if (string.IsNullOrWhiteSpace(speechCoreConfiguration.ServiceUrl))
            throw new ConfigurationException("Настройка SpeechCoreSettings:ServiceUrl не заполнена");

        _portalServiceConfiguration = portalServiceConfiguration;
        _speechCoreConfiguration = speechCoreConfiguration;
        _sessionProvider = portalSessionProviderFactory.CreateForPortalUser();
        // Must run after the configuration fields are assigned, because InitClient reads them.
        _client = InitClient();
    }

    public Task<LongRunningRecognitionTask> RecognizeAsync(LongRunningRecognitionTaskForm taskForm)
        => Execute(client => client.RecognizeAsync(taskForm));

    public Task<LongRunningRecognitionTask> GetTaskAsync(Guid taskId)
        => Execute(client => client.GetTaskAsync(taskId));

    public Task<string> PrepareMediaDrive2PathAsync(string fileName, int daysToLive)
        => Execute(client => client.PrepareMediaDrive2PathAsync(fileName, daysToLive));

    /// <summary>
    /// Every public method goes through here. The session is refreshed on each call and stored
    /// before the action runs, so the auth callback supplies it.
    /// </summary>
    private async Task<T> Execute<T>(Func<ILongRunningRecognizer, Task<T>> action)
    {
        try
        {
            _currentPortalSession = await _sessionProvider.GetSession();
            return await action.Invoke(_client);
        }
        catch
        {
            // Any exception, including one thrown by GetSession itself, discards the cached
            // session. The original exception is then rethrown with its stack intact.
            _sessionProvider.InvalidateSession();
            throw;
        }
    }

    private ILongRunningRecognizer InitClient()
    {
        var clientSettings = new ClientSettings(new FixedTopology([_speechCoreConfiguration.ServiceUrl], false), FacadeRequestTimeout, false);
        // The callback reads the fields when it is invoked rather than copying them now, so it
        // supplies whichever session Execute stored last.
        return ServiceFacadeFactory.CreateWithoutTracing<ILongRunningRecognizer>(() => new AuthInfo
        {
            ApiKey = _portalServiceConfiguration.PortalApiKey,
            SessionId = _currentPortalSession,
        }, clientSettings);
    }

    private readonly PortalServiceConfiguration _portalServiceConfiguration;
    private readonly SpeechCoreConfiguration _speechCoreConfiguration;
    private readonly IPortalSessionProvider _sessionProvider;
    private readonly ILongRunningRecognizer _client;
    private string? _currentPortalSession;
    /// <summary>
    /// Five minutes per facade request, applied to every call made through this client.
    /// </summary>
    private static readonly TimeSpan FacadeRequestTimeout = TimeSpan.FromMinutes(5);
}
