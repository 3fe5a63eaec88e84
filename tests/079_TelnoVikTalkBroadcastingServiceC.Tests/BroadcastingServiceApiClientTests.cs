/*
 * Drives the broadcasting service client against the node process that BroadcastingStandIn starts
 * once per test class. xUnit creates a new instance for every test, so each test builds its own
 * client and gets fresh Guid task and recorder keys. This keeps state left in the shared process
 * by one test from touching another. The tests check which calls report true the first time and
 * false, or throw, when repeated.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Exceptions;
using TelnoVik.Talk.BroadcastingService.Client.Configuration;

namespace TelnoVik.Talk.BroadcastingService.Client.Tests;

public class BroadcastingServiceApiClientTests(BroadcastingStandIn standIn) : IClassFixture<BroadcastingStandIn>
{
    private readonly IBroadcastingServiceApiClient _client = Build(standIn.Port);
    private readonly string _taskId = Guid.NewGuid().ToString();
    private readonly string _recorderKey = Guid.NewGuid().ToString();

    private static IBroadcastingServiceApiClient Build(int port)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["BroadcastingService:Client:Url"] = $"http://127.0.0.1:{port}/",
            ["BroadcastingService:Client:ApiKey"] = BroadcastingStandIn.ApiKey,
        }).Build();
        var services = new ServiceCollection().AddLogging().AddBroadcastingServiceClientSettings(configuration);
        new TalkClientCommonModule().ConfigureDependencies(services);
        new BroadcastingClientModule().ConfigureDependencies(services);
        return services.BuildServiceProvider().GetRequiredService<IBroadcastingServiceApiClient>();
    }

    [Fact]
    public async Task Recorder_uploads_its_artifacts_and_marks_them_loaded()
    {
        // A new task can take artifacts until MarkArtifactsAsLoaded is called; after that
        // CanLoadArtifacts is expected to return false.
        Assert.True(await _client.CanLoadArtifacts(_taskId));
        // Audio gets a host-and-path string while video gets a full URL with scheme, and both
        // forms are accepted.
        await _client.LoadRecorderAudio(_recorderKey, "meet.example.org/room", _taskId, new MemoryStream([1, 2, 3]));
        await _client.LoadRecorderVideo(_recorderKey, "https://meet.example.org", _taskId, new MemoryStream([4, 5]));
        await _client.MarkArtifactsAsLoaded(_taskId);

        Assert.False(await _client.CanLoadArtifacts(_taskId));
    }

    [Fact]
    public async Task Audio_already_uploaded_counts_as_done()
    {
        await _client.LoadRecorderAudio(_recorderKey, "meet.example.org", _taskId, new MemoryStream([1]));

        // Uploading the same audio twice and then marking audio as not captured must raise no
        // exception. The test passes simply by completing.
        await _client.LoadRecorderAudio(_recorderKey, "meet.example.org", _taskId, new MemoryStream([1]));
        await _client.MarkAudioNotCaptured(_recorderKey, "meet.example.org", _taskId);
    }

    [Fact]
    public async Task Scenario_agent_starts_once_and_terminating_a_stopped_one_throws()
    {
        var runId = Guid.NewGuid().ToString();

        // The first start of a run id returns true and a repeat returns false. One termination
        // succeeds, and terminating the same run again throws TalkApiException.
        Assert.True(await _client.StartScenarioAgent(runId));
        Assert.False(await _client.StartScenarioAgent(runId));
        await _client.TerminateScenarioAgent(runId);
        await Assert.ThrowsAsync<TalkApiException>(() => _client.TerminateScenarioAgent(runId));
    }

    [Fact]
    public async Task Video_editor_workflow_starts_once_and_its_cleanup_after_it()
    {
        var recordingId = Guid.NewGuid().ToString();

        // Cleanup depends on the workflow. It returns false before any workflow, true once
        // StartVideoEditorWorkflow has succeeded, and false on a repeat. The workflow itself also
        // starts only once.
        Assert.False(await _client.StartVideoEditorCleanupWorkflow(recordingId, 2));
        Assert.True(await _client.StartVideoEditorWorkflow(recordingId, 2));
        Assert.False(await _client.StartVideoEditorWorkflow(recordingId, 2));
        Assert.True(await _client.StartVideoEditorCleanupWorkflow(recordingId, 2));
        Assert.False(await _client.StartVideoEditorCleanupWorkflow(recordingId, 2));
    }
}
