/*
 * End-to-end tests of the exporter's HTTP API and worker, sharing StandInsFixture's app and node
 * servers across the class. GetAccessToken exchanges a code at /access-token, Enqueue posts one
 * task to /tasks/queue, and WaitTaskState polls for the state file the Talk server writes. Other
 * tests cover board listing and its paging limits, an export's S3 layout and Talk uploads, retry
 * followed by an error for a missing board, and S3 existence checks. The rest check that the
 * scheduler skips a failed task and, through reflection on private WorkerService methods, that
 * downloads recover from a single 503.
 */
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;
using TelnoVik.Talk.MiroExporter.Configuration;
using TelnoVik.Talk.MiroExporter.Models;
using TelnoVik.Talk.MiroExporter.Services;
using TelnoVik.Talk.Tests.Shared;

namespace TelnoVik.Talk.MiroExporter.Tests;

public class WorkerControllerTests(StandInsFixture fixture) : IClassFixture<StandInsFixture>
{
    private const string TeamId = "3458764500000000001";
    private const string RoadmapBoardId = "uXjVK9roadmap=";
    private const string ImageItemId = "3458764500000000102";
    private const string IcoImageItemId = "3458764500000000103";

    /// <summary>
    /// Every test uses the fixture's one client, so they share the same app and its queue.
    /// </summary>
    private readonly HttpClient _client = fixture.Client;

    [Fact]
    public async Task AccessToken_IsTheOneMiroIssuedForTheCode_AndTheCodeWorksOnce()
    {
        // Each test uses its own code, because this test shows a code is accepted only once.
        var token = await GetAccessToken("code-once");

        var boards = await _client.GetAsync($"/boards?accessToken={token}&teamId={TeamId}&skip=0&take=1");
        Assert.Equal(HttpStatusCode.OK, boards.StatusCode);
        // Exchanging the same code a second time must be refused with 400.
        var again = await _client.GetAsync(AccessTokenUrl("code-once"));
        Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
    }

    [Fact]
    public async Task Boards_ListsMiroBoardsOfTheTeam()
    {
        var token = await GetAccessToken("code-boards");

        var boards = await _client.GetFromJsonAsync<MiroBoard[]>($"/boards?accessToken={token}&teamId={TeamId}&skip=0&take=50");

        Assert.Contains(new MiroBoard(RoadmapBoardId, "Дорожная карта"), boards!);
        Assert.Contains(new MiroBoard("uXjVK9empty==", "Empty board"), boards!);
    }

    [Theory]
    [InlineData(-1, 10, "Параметр offset не может быть меньше 0")]
    [InlineData(0, 0, "Параметр limit не может быть меньше 1 и больше 50")]
    [InlineData(0, 51, "Параметр limit не может быть меньше 1 и больше 50")]
    public async Task Boards_RefusesPagingOutOfRange(int skip, int take, string message)
    {
        // The token here is arbitrary; the expected 400 body is the paging message for each
        // out-of-range skip or take.
        var response = await _client.GetAsync($"/boards?accessToken=any&teamId={TeamId}&skip={skip}&take={take}");

        Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        Assert.Equal(message, await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task QueuedTask_ExportsBoardToS3_UploadsFilesToTalk_AndReportsCompleted()
    {
        var token = await GetAccessToken("code-export");

        var taskId = await Enqueue(token, RoadmapBoardId);
        var state = await WaitTaskState(taskId);

        Assert.Equal((int)WorkerTaskStateEnum.Completed, state.GetProperty("state").GetInt32());
        // Exported objects sit under the machine name and the task id, so the prefix is cut off to
        // compare relative keys.
        var prefix = $"{Environment.MachineName}/{taskId}/";
        var storage = fixture.Factory.Services.GetRequiredService<IS3FileStorage>();
        var keys = new List<string>();
        await foreach (var key in storage.List(prefix))
            keys.Add(key[prefix.Length..]);
        // Sorting makes the comparison independent of the order in which storage lists the keys.
        Assert.Equal(
            ["board.json", "connectors-000000.json", "documents/3458764500000000104.json", $"images/{ImageItemId}.json", $"images/{IcoImageItemId}.json",
             "items-000000.json", "tags-000000.json", "tags/3458764500000000301.json"],
            keys.Order());

        using var image = await JsonDocument.ParseAsync(await storage.Read(prefix + $"images/{ImageItemId}.json"));
        Assert.False(string.IsNullOrEmpty(image.RootElement.GetProperty("thumbHash").GetString()));
        var fileId = image.RootElement.GetProperty("fileId").GetString()!;
        // The upload stored under the image JSON's fileId must be byte-for-byte the PNG that the
        // Miro server serves.
        Assert.Equal(File.ReadAllBytes(Path.Combine(StandInsFixture.RepoRoot, "stubs/miro-standin/files/logo.png")), File.ReadAllBytes(Path.Combine(fixture.TalkDataDir, "uploads", fileId)));

        // An .ico is not among the kept formats: it reaches Talk converted to JPEG.
        using var ico = await JsonDocument.ParseAsync(await storage.Read(prefix + $"images/{IcoImageItemId}.json"));
        Assert.Equal("image/jpeg", ico.RootElement.GetProperty("contentType").GetString());
        var jpeg = File.ReadAllBytes(Path.Combine(fixture.TalkDataDir, "uploads", ico.RootElement.GetProperty("fileId").GetString()!));
        // FF D8 FF is the JPEG start-of-image marker followed by the first byte of the next
        // marker.
        Assert.Equal([0xFF, 0xD8, 0xFF], jpeg[..3]);
    }

    [Fact]
    public async Task QueuedTask_ForMissingBoard_IsRetriedThenReportedAsError()
    {
        var token = await GetAccessToken("code-missing");

        var taskId = await Enqueue(token, "no-such-board");
        // The longer timeout leaves room for the retries that happen before the error state is
        // reported.
        var state = await WaitTaskState(taskId, TimeSpan.FromSeconds(60));

        Assert.Equal((int)WorkerTaskStateEnum.Error, state.GetProperty("state").GetInt32());
        Assert.Contains("NotFound", state.GetProperty("errorMessage").GetString());
    }

    [Fact]
    public async Task S3Storage_TellsMissingObjectFromExisting()
    {
        var storage = fixture.Factory.Services.GetRequiredService<IS3FileStorage>();
        // An object is written first, so Exists is checked against both a present key and a
        // missing one.
        await storage.Write("exists-test/present.json", new MemoryStream("{}"u8.ToArray()));

        Assert.True(await storage.Exists("exists-test/present.json"));
        Assert.False(await storage.Exists("exists-test/missing.json"));
    }

    [Fact]
    public async Task Dequeue_SkipsATaskMovedToErrors_AndKeepsTheRestOfItsGroup()
    {
        // Built directly under a unique name on the app's S3 storage, rather than taken from the
        // hosted app.
        var scheduler = new WorkerTaskScheduler(new WorkerConfiguration { Name = "dequeue-" + Guid.NewGuid() },
            fixture.Factory.Services.GetRequiredService<IS3FileStorage>(), NullLogger<WorkerTaskScheduler>.Instance);
        WorkerTask Scheduled(string id) => new("w", id, "token", RoadmapBoardId, null, WorkerTaskStateEnum.Scheduled);
        await scheduler.Enqueue([Scheduled("failed"), Scheduled("kept")]);
        // Error moves one task of the enqueued pair out with a no-op callback, and Dequeue must
        // still return the other one.
        await scheduler.Error("failed", (_, _) => Task.CompletedTask);

        Assert.Equal(["kept"], (await scheduler.Dequeue()).Select(t => t.TaskId));
    }

    [Fact]
    public async Task Download_AfterATransientFileError_IsRetriedFromTheMetadataUrl()
    {
        var port = NodeStandIn.FreeTcpPort();
        // A local HttpListener on a free port serves both the metadata and the files for this
        // test.
        using var files = new HttpListener { Prefixes = { $"http://127.0.0.1:{port}/" } };
        files.Start();
        // Holds the names that have already failed once. Only the listener loop reads or writes
        // it.
        var failed = new HashSet<string>();
        _ = Task.Run(async () =>
        {
            // /meta/x answers with the url of /files/x; each file fails once with 503 before it is served.
            while (files.IsListening)
            {
                var context = await files.GetContextAsync();
                // Segments[0] is the root slash, Segments[1] is meta/ or files/ with its trailing
                // slash, and Segments[2] is the file name.
                var (kind, name) = (context.Request.Url!.Segments[1], context.Request.Url.Segments[2]);
                if (kind == "meta/")
                    context.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(new { url = $"http://127.0.0.1:{port}/files/{name}" }));
                else if (failed.Add(name))
                    context.Response.StatusCode = 503;
                else
                    context.Response.OutputStream.Write(File.ReadAllBytes(Path.Combine(StandInsFixture.RepoRoot, "stubs/miro-standin/files", name)));
                // Closing the response finishes every request, including the 503 ones that carry
                // no body.
                context.Response.Close();
            }
        });
        var worker = fixture.Factory.Services.GetRequiredService<IWorkerService>();
        Task<T> Call<T>(string method, params object[] args) =>
            (Task<T>)typeof(WorkerService).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(worker, args)!;

        var document = await Call<(byte[]?, string)>("GetBoardDocument", "token", "42", $"http://127.0.0.1:{port}/meta/notes.txt");
        var image = await Call<(byte[]?, string?)>("GetBoardImage", "token", RoadmapBoardId, "43", $"http://127.0.0.1:{port}/meta/logo.png");

        // The returned names join the item id with the extension of the requested file, so 42 with
        // notes.txt becomes 42.txt and 43 with logo.png becomes 43.png.
        Assert.Equal("42.txt", document.Item2);
        Assert.Equal("43.png", image.Item2);
        // Matching bytes show that after the 503 the file was fetched again and served in full.
        Assert.Equal(File.ReadAllBytes(Path.Combine(StandInsFixture.RepoRoot, "stubs/miro-standin/files/logo.png")), image.Item1);
    }

    /// <summary>
    /// The redirect uri is percent-encoded so it travels as a single query value.
    /// </summary>
    private static string AccessTokenUrl(string code) => $"/access-token?code={code}&clientId=client&clientSecret=secret&redirectUri=http%3A%2F%2F127.0.0.1%2Fcallback";

    private async Task<string> GetAccessToken(string code)
    {
        var response = await _client.GetAsync(AccessTokenUrl(code));
        response.EnsureSuccessStatusCode();
        var token = await response.Content.ReadAsStringAsync();
        // The response body is the token itself, so an empty body would leave later calls with no
        // token.
        Assert.False(string.IsNullOrWhiteSpace(token));
        return token;
    }

    private async Task<string> Enqueue(string token, string boardId)
    {
        var response = await _client.PostAsJsonAsync("/tasks/queue", new[]
        {
            new QueueWorkerTaskOptions(token, boardId, new Dictionary<string, string> { ["domainId"] = "domain-1", ["userId"] = "user-1" })
        });
        response.EnsureSuccessStatusCode();
        var states = await response.Content.ReadFromJsonAsync<WorkerTaskState[]>();
        // Assert.Single also checks that exactly one state came back for the one task posted.
        Assert.Equal(WorkerTaskStateEnum.Scheduled, Assert.Single(states!).State);
        return states![0].TaskId;
    }

    private async Task<JsonElement> WaitTaskState(string taskId, TimeSpan? timeout = null)
    {
        // The Talk server keeps one JSON file per task id under task-states, and the loop waits
        // until it appears.
        var path = Path.Combine(fixture.TalkDataDir, "task-states", taskId + ".json");
        var deadline = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(30));
        while (!File.Exists(path))
        {
            // Fails once the deadline has passed, 30 seconds by default, checking before each 200
            // ms wait.
            Assert.True(DateTime.UtcNow < deadline, $"Talk got no state for task {taskId}");
            await Task.Delay(200);
        }
        return JsonDocument.Parse(await File.ReadAllTextAsync(path)).RootElement;
    }
}
