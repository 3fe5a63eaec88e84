/*
 * Exercises the SpeechCore client against the node SpeechCore and Drive2 services from
 * SpeechCoreFixture: uploading media for transcription, storing a post-processed transcript,
 * long-running recognition tasks and summarization results. As a class fixture, the provider,
 * database and node processes are shared by all tests here, and each test works on new ids, so
 * none depends on another. The summarization test also sets up a service discovery directory in
 * the temp folder for its client.
 */
using System.Net;
using System.Text;
using Drive2.Client;
using Drive2.Client.Core;
using Drive2.ServiceModel;
using Microsoft.Extensions.DependencyInjection;
using SpeechCore.Api.SpeechCore.SpeechToText.Facade.ServiceLayer.Dto.LongRunning.Requests;
using SpeechCore.Api.SpeechCore.SpeechToText.Models.LongRunningTasks;
using SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Requests.V2;
using SpeechCore.Api.SpeechCore.Summarization.Facade.ServiceLayer.Dto.Responses.V2;
using TelnoVik.Talk.SpeechCore.Common.Configuration;
using TelnoVik.Talk.SpeechCore.Transcript.Services;
using TelnoVik.Talk.SpeechCoreClient.Models.PostProcessing;
using TelnoVik.Talk.SpeechCoreClient.Models.Transcript;
using TelnoVik.Talk.SpeechCoreClient.Recognition;
using TelnoVik.Talk.SpeechCoreClient.Summarization;
using Vostok.Logging.Abstractions;
using Xunit;

namespace TelnoVik.Talk.SpeechCoreClient.Tests;

/// <summary>
/// xUnit creates the fixture once for this class and awaits its InitializeAsync before the first
/// test.
/// </summary>
public class SpeechCoreClientTests(SpeechCoreFixture<TestModule> fixture) : IClassFixture<SpeechCoreFixture<TestModule>>
{
    private ISpeechCoreClient Client => fixture.Services.GetRequiredService<ISpeechCoreClient>();

    [Fact]
    public async Task Transcription_start_stores_the_media_in_drive_and_confirms_the_upload()
    {
        // 3000 bytes of the letter 'a', so the stored size and content can be checked exactly.
        var audio = Encoding.UTF8.GetBytes(new string('a', 3000));

        var recordId = await Client.Transcribe(new MemoryStream(audio), "my call (1).ogg");

        var record = await fixture.Services.GetRequiredService<ISpeechCoreRecordService>().GetRecordAsync(recordId!.Value);
        Assert.True(record.File.IsUploadConfirmed);
        Assert.Equal(3000, record.File.Size);
        // The path is built from the record id in N format and the file name with spaces and
        // parentheses removed: "my call (1).ogg" becomes "mycall1.ogg".
        Assert.Equal($"speechcore/media/{recordId:N}/mycall1.ogg", record.File.Drive2Path);
        // A separate Drive2 client with no auth reads the document straight from the Drive2
        // service to compare the stored bytes with the upload.
        var drive = Drive2Client.Get(new Uri($"http://127.0.0.1:{fixture.Drive2Port}/drive/"), new AuthProvider(() => null), new SilentLog());
        var stored = await drive.Documents.GetContentAsync(new GetDocumentContentRequest(DocumentPath.Arbitrary(record.File.Drive2Path)));
        Assert.Equal(audio, stored.OkResult.ToArray());
    }

    [Fact]
    public async Task Post_processed_transcript_is_stored_and_read_back()
    {
        // Runs Itn and then Pcr on one chunk; the assertion below shows the number word turned
        // into a digit, the first letter capitalized and a final period added.
        var processed = await fixture.Services.GetRequiredService<ISpeechCorePostProcessingService>().PostProcessing(
            [new PostProcessingTranscript { Id = "t1", Chunks = ["встреча через пять минут"] }], PostProcessingType.Itn, PostProcessingType.Pcr);

        // The processed text is imported as a one-track, one-chunk transcript and read back
        // unchanged.
        var recordId = await Client.ImportTranscriptRecord("Call", new Transcript
        {
            Tracks = [new Transcript.Track("t1", "Anna", [new Transcript.Track.Chunk("c1", TimeSpan.Zero, TimeSpan.FromSeconds(3), processed[0].Chunks[0], [])])],
        });
        var transcript = await Client.GetTranscript(recordId!.Value);

        Assert.Equal("Встреча через 5 минут.", transcript!.Tracks![0].Chunks![0].Transcript);
    }

    [Fact]
    public async Task Recognition_task_answers_its_state_and_an_unknown_id_is_not_found()
    {
        var recognizer = fixture.Services.GetRequiredService<ILongRunningRecognizerProvider>();

        // An empty form is enough; the recognition service reports the task as Done right away.
        var task = await recognizer.RecognizeAsync(new LongRunningRecognitionTaskForm());

        Assert.Equal(LongRunningRecognitionTaskStatus.Done, task!.Status);
        // An unknown task id surfaces as HttpRequestException with StatusCode NotFound.
        var error = await Assert.ThrowsAsync<HttpRequestException>(() => recognizer.GetTaskAsync(Guid.NewGuid()));
        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
    }

    [Fact]
    public async Task Summarization_result_is_found_once_created()
    {
        // The summarization client finds its facade through service discovery: list this fixture's stand-in there.
        var url = fixture.Services.GetRequiredService<SpeechCoreConfiguration>().ServiceUrl;
        // The root is named by the service port, so different fixtures do not share a directory.
        var root = Path.Combine(Path.GetTempPath(), $"speechcore-discovery-{new Uri(url).Port}");
        Directory.CreateDirectory(Path.Combine(root, "default"));
        // A file named after the facade service, under "default", holds the URL that discovery
        // returns.
        File.WriteAllText(Path.Combine(root, "default", "SpeechCore.Summarization.FacadeService"), url);
        // Process-wide, and set before the summarization provider is resolved.
        Environment.SetEnvironmentVariable("SERVICE_DISCOVERY_ROOT", root);
        var summarization = fixture.Services.GetRequiredService<ISpeechCoreSummarizationProvider>();
        var taskId = Guid.NewGuid();

        // Before creation the result is NotFound; after CreateFromTranscriptionTaskAsync the same
        // id reports Done.
        var error = await Assert.ThrowsAsync<HttpRequestException>(() => summarization.GetProcessingResultAsync(taskId));
        await summarization.CreateFromTranscriptionTaskAsync(taskId, new CreateSummaryFromTranscriptionDto());

        Assert.Equal(HttpStatusCode.NotFound, error.StatusCode);
        Assert.Equal(SummarizationResultStatus.Done, (await summarization.GetProcessingResultAsync(taskId))!.Status);
    }
}
