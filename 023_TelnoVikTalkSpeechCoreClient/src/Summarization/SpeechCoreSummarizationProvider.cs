/*
 * Calls the SpeechCore summarization facade, found through service discovery, on behalf of the
 * portal user. Both public methods go through Execute. Execute first stores a fresh session in
 * _currentPortalSession, which the client's settings lambda reads, then runs the call and
 * invalidates the session if it fails. A Noop provider does nothing and reports every result as
 * Done.
 */
using JetBrains.Annotations;

using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.KonturInfrastructure.Services;

using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide;
using SpeechCore.Api.Srs.Infra.ServiceLayer.ServiceProxy.ClientSide.Topology;
using SpeechCore.Api.SpeechCore.Api.Public.Client;
using SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Requests.V2;
using SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Responses.V2;
using SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.SummarizationApi;

namespace TelnoVik.Talk.SpeechCoreClient.Summarization;

[UsedImplicitly]
internal class SpeechCoreSummarizationProvider : ISpeechCoreSummarizationProvider
{
    public SpeechCoreSummarizationProvider(PortalServiceConfiguration portalServiceConfiguration, IPortalSessionProviderFactory portalSessionProviderFactory)
    {
        _portalServiceConfiguration = portalServiceConfiguration;
        _sessionProvider = portalSessionProviderFactory.CreateForPortalUser();

        // Built before any session exists; the settings lambda reads the field lazily, so later
        // Execute calls supply the current session.
        _client = InitClient();
    }

    public Task CreateFromTranscriptionTaskAsync(Guid taskId, CreateSummaryFromTranscriptionDto form)
    {
        // Only the task is awaited; nothing comes back beyond success or an exception.
        return Execute(client => client.CreateFromTranscriptionTaskAsync(taskId, form));
    }

    public Task<SummarizationResultDto> GetProcessingResultAsync(Guid taskId)
    {
        return Execute(client => client.GetProcessingResultAsync(taskId));
    }

    /// <summary>
    /// The session must be fetched before the action runs, or the request would carry the previous
    /// or a null SessionId. Any exception, including one from GetSession itself, invalidates the
    /// session and is rethrown unchanged.
    /// </summary>
    private async Task Execute(Func<ISummarizationV2, Task> action)
    {
        try
        {
            _currentPortalSession = await _sessionProvider.GetSession();
            await action.Invoke(_client);
        }
        catch (Exception)
        {
            _sessionProvider.InvalidateSession();
            throw;
        }
    }

    /// <summary>
    /// The action's task is awaited here, so a fault inside it is caught and invalidates the
    /// session too.
    /// </summary>
    private async Task<T> Execute<T>(Func<ISummarizationV2, Task<T>> action)
    {
        try
        {
            _currentPortalSession = await _sessionProvider.GetSession();
            return await action.Invoke(_client);
        }
        catch (Exception)
        {
            _sessionProvider.InvalidateSession();
            throw;
        }
    }

    private ISummarizationV2 InitClient()
    {
        // The facade's address is resolved by service discovery under SummarizationFacadeTopology
        // instead of a configured URL.
        var settings = new ClientSettings(new ServiceDiscoveryTopology(SummarizationFacadeTopology, true, null));

        return ServiceFacadeFactory.CreateWithoutTracing<ISummarizationV2>(() => new()
        {
            ApiKey = _portalServiceConfiguration.PortalApiKey,
            SessionId = _currentPortalSession
        }, settings);
    }

    private const string SummarizationFacadeTopology = "SpeechCore.Summarization.FacadeService";

    private readonly PortalServiceConfiguration _portalServiceConfiguration;
    private readonly IPortalSessionProvider _sessionProvider;
    private readonly ISummarizationV2 _client;

    private string? _currentPortalSession;
}

public class NoopSpeechCoreSummarizationProvider : ISpeechCoreSummarizationProvider
{
    public Task CreateFromTranscriptionTaskAsync(Guid taskId, CreateSummaryFromTranscriptionDto form)
    {
        return Task.CompletedTask;
    }

    public Task<SummarizationResultDto> GetProcessingResultAsync(Guid taskId)
    {
        // Reporting Done means a caller that polls for the result sees it finished at once, with
        // no other fields set.
        return Task.FromResult(new SummarizationResultDto
        {
            Status = SummarizationResultStatus.Done
        });
    }
}
