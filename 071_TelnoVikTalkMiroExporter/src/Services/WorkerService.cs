/*
 * Exports boards from the Miro REST API into file storage and reports each task's outcome back to
 * the Talk callback endpoint. The constructor starts a fixed pool of long-running loops, and each
 * loop pulls batches of WorkerTask from the scheduler. For each task, a loop builds a
 * BoardProcessingInfo and then fetches the board metadata, the items, the connectors and the tags
 * in that order. Each fetched JSON page is saved under a per-task root path, and images and
 * documents found in item pages are downloaded and sent to the file uploader. Every outbound HTTP
 * call goes through WithRetry, which waits out 429 responses separately from its counted retries.
 * A task that fails is requeued with a higher RetryCount until the scheduler is told it errored.
 */
using System.Net;
using System.Text.Json;
using System.Web;

using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Options;

using Polly;
using Polly.Retry;

using RestSharp;

using Serilog.Context;

using TelnoVik.Talk.MiroExporter.Configuration;
using TelnoVik.Talk.MiroExporter.Extensions;
using TelnoVik.Talk.MiroExporter.Helpers;
using TelnoVik.Talk.MiroExporter.Models;
using TelnoVik.Talk.MiroExporter.Utilities;

namespace TelnoVik.Talk.MiroExporter.Services;

/// <summary>
/// Holds no per-task state in fields, so the executor loops share only the injected services, the
/// configuration and the _disposed flag.
/// </summary>
public class WorkerService : IWorkerService, IDisposable
{
    /// <summary>
    /// Page size sent as "limit" when items and connectors are fetched by cursor; tags use a
    /// separate page size of 3.
    /// </summary>
    private const int RetrieveElementsLimit = 50;

    /// <summary>
    /// Lower-case extensions with a leading dot, compared case-sensitively against
    /// FileInfo.Extension, so a ".JPG" file is not found here and is sent for conversion.
    /// </summary>
    private static readonly IReadOnlyCollection<string> SupportedImageExtensions = [".jpg", ".jpeg", ".png", ".gif", ".svg", ".bmp", ".webp"];

    private readonly IFileUploader _fileUploader;
    private readonly ILogger<WorkerService> _logger;
    private readonly MiroConfiguration _miroConfiguration;
    private readonly IS3FileStorage _s3FileStorage;
    private readonly IWorkerTaskScheduler _taskScheduler;
    private readonly WorkerConfiguration _workerConfiguration;
    /// <summary>
    /// Pause before the same request is repeated after a 429 response; these waits do not use up
    /// the Polly retry attempts.
    /// </summary>
    private readonly TimeSpan _tooManyRequestsDelay = TimeSpan.FromSeconds(10);
    /// <summary>
    /// Checked only at the top of each executor loop, so setting it stops a loop after its current
    /// Dequeue returns and that batch is done.
    /// </summary>
    private bool _disposed;

    public WorkerService(
        MiroConfiguration miroConfiguration,
        WorkerConfiguration workerConfiguration,
        IWorkerTaskScheduler taskScheduler,
        IS3FileStorage s3FileStorage,
        IFileUploader fileUploader,
        ILogger<WorkerService> logger)
    {
        _miroConfiguration = miroConfiguration;
        _workerConfiguration = workerConfiguration;
        _taskScheduler = taskScheduler;
        _s3FileStorage = s3FileStorage;
        _fileUploader = fileUploader;
        _logger = logger;

        // Adds the worker name to log events written while the constructor runs; the property is
        // removed again when the constructor returns.
        using var workerLogContext = LogContext.PushProperty("workerName", _workerConfiguration.Name);

        _logger.LogInformation("CPUs: {cpus}", Environment.ProcessorCount);

        // The executors run sequential awaited HTTP and storage calls, so the pool is sized as a
        // multiple of the CPU count. For example, 4 CPUs give 24 loops.
        const int threadsCountMultiplier = 6;
        var threadsCount = Environment.ProcessorCount * threadsCountMultiplier;

        _logger.LogInformation("Threads count: {threadsCount}", threadsCount);

        for (var i = 0; i < threadsCount; i++)
        {
            // Fire-and-forget: the returned tasks are not kept, and each loop runs until _disposed
            // is set. LongRunning asks the scheduler to give each loop its own thread instead of
            // taking one from the pool.
            Task.Factory.StartNew(WorkExecutor, TaskCreationOptions.LongRunning);
        }
    }

    /// <summary>
    /// Delegates to the scheduler and adds log properties for the call, with the task ids joined by
    /// commas, for example "a,b,c".
    /// </summary>
    public async Task<WorkerTaskState[]> Enqueue(WorkerTask[] tasks)
    {
        using var workerNameContext = LogContext.PushProperty("workerName", _workerConfiguration.Name);
        using var taskIdContext = LogContext.PushProperty("taskIds", string.Join(',', tasks.Select(t => t.TaskId)));
        return await _taskScheduler.Enqueue(tasks);
    }

    /// <summary>
    /// Takes the tasks that failed in one executor pass. A task that already has RetryCount 2 is
    /// reported as errored through PushTaskState, and every other task is enqueued again as a copy
    /// with its count raised by one. Tracing from 0, the copies carry counts 1 and then 2, and the
    /// third failure ends the task, so it runs at most three times.
    /// </summary>
    private async Task TryRequeueTasks(WorkerTask[] tasks)
    {
        var retryTasks = new List<WorkerTask>();
        foreach (var task in tasks)
        {
            var retry = task.RetryCount;
            if (retry >= 2)
            {
                _logger.LogError("Количество попыток выполнения задачи {taskId} на воркере {workerName} исчерпано", task.TaskId, _workerConfiguration.Name);
                await _taskScheduler.Error(task.TaskId, PushTaskState);
                continue;
            }

            retry++;
            // The record copy keeps every other field, including the MetaInfo dictionary
            // reference, and changes only the counter.
            var retryTask = task with
                {
                    RetryCount = retry
                };
            _logger.LogError("Повторно ставим задачу {taskId} в очередь на воркере {workerName}. Повторная попытка №{retry}", retryTask.TaskId, _workerConfiguration.Name, retry);
            retryTasks.Add(retryTask);
        }

        // Sends all surviving tasks in a single Enqueue call, and skips the call when every task
        // ran out of attempts.
        if (retryTasks.Count != 0)
            await _taskScheduler.Enqueue(retryTasks.ToArray());
    }

    /// <summary>
    /// Performs an OAuth authorization-code exchange. All parameters go in the query string of a
    /// POST with no body, and the access_token property of the JSON reply is returned. This call
    /// does not go through WithRetry, so a non-success status, including 429, is thrown to the
    /// caller at once.
    /// </summary>
    public async Task<string> GetAccessToken(string code, string clientId, string clientSecret, string redirectUri)
    {
        var queryBuilder = new QueryBuilder
            {
                {
                    "grant_type", "authorization_code"
                },
                {
                    "code", code
                },
                {
                    "client_id", clientId
                },
                {
                    "client_secret", clientSecret
                },
                {
                    "redirect_uri", redirectUri
                }
            };
        var uriBuilder = new UriBuilder(_miroConfiguration.ApiMiroAuthUri)
            {
                Query = queryBuilder.ToString()
            };
        using var client = new RestClient(uriBuilder.ToString());
        var request = new RestRequest("");
        var response = await client.PostAsync(request);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Miro вернул неверный StatusCode: {response.StatusCode}", null, response.StatusCode);
        using var json = JsonDocument.Parse(response.Content!);
        // GetProperty throws KeyNotFoundException if the reply has no access_token field.
        return json.RootElement.GetProperty("access_token").ToString();
    }

    /// <summary>
    /// Only starts the scheduler. The executor loops already began in the constructor and call
    /// Dequeue independently of this method.
    /// </summary>
    public async Task Start()
    {
        _logger.LogInformation("Запуск воркера {workerName}", _workerConfiguration.Name);

        await _taskScheduler.Start();

        _logger.LogInformation("Воркер {workerName} запущен", _workerConfiguration.Name);
    }

    /// <summary>
    /// Body of each executor loop. It dequeues a batch, processes each task in turn and collects
    /// the tasks that threw, then hands them to TryRequeueTasks once the whole batch has been
    /// handled.
    /// </summary>
    private async Task WorkExecutor()
    {
        using var workerLogContext = LogContext.PushProperty("workerName", _workerConfiguration.Name);

        while (!_disposed)
        {
            var tasks = await _taskScheduler.Dequeue();

            var errorTasks = new List<WorkerTask>();

            foreach (var task in tasks)
            {
                // Each task's MetaInfo entries become log properties as well, so every log line
                // written while the task runs carries them.
                var logContexts = new List<IDisposable>(1)
                    {
                        LogContext.PushProperty("taskId", task.TaskId)
                    };
                if (task.MetaInfo is not null)
                    logContexts.AddRange(task.MetaInfo.Select(metaInfo => LogContext.PushProperty(metaInfo.Key, metaInfo.Value)));

                try
                {
                    var processingInfo = await GetBoardProcessingInfo(task);
                    // A task with no processing info is skipped. The continue still runs the
                    // finally block, so its log properties are removed.
                    if (processingInfo is null)
                        continue;

                    _logger.LogInformation("Начата обработка задачи");

                    try
                    {
                        // Any exception thrown during export, including one that WithRetry gives
                        // up on, lands in the catch below and marks the task for requeue. Complete
                        // is only called when all four export stages have finished.
                        var boardMetaInfo = await ProcessBoard(processingInfo);
                        var board = new MiroBoard(task.BoardId, boardMetaInfo.BoardName);
                        await _taskScheduler.Complete(task.TaskId, board, PushTaskState);
                        _logger.LogInformation("Задача успешно выполнена");
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "Ошибка выполнения задачи");
                        var errorTask = task with
                            {
                                MetaInfo = task.MetaInfo ?? new Dictionary<string, string>()
                            };
                        // Writes into a dictionary that, when MetaInfo was already set, is the
                        // same object the original task refers to.
                        errorTask.MetaInfo["errorMessage"] = ex.Message;
                        errorTasks.Add(task);
                    }
                }
                finally
                {
                    // Serilog log context properties are disposed in reverse order of pushing, so
                    // each dispose restores the stack that existed before its own push.
                    for (var i = logContexts.Count - 1; i >= 0; i--)
                        logContexts[i].Dispose();
                }
            }

            if (errorTasks.Count != 0)
                await TryRequeueTasks(errorTasks.ToArray());
        }
    }

    /// <summary>
    /// Returns null, and the task is not processed, when MetaInfo lacks a non-empty domainId or
    /// userId, when AccessToken is null (the scheduler is told the task errored), or when no upload
    /// URL can be built. Otherwise it packs everything the export stages need into one object.
    /// </summary>
    private async Task<BoardProcessingInfo?> GetBoardProcessingInfo(WorkerTask task)
    {
        if (task.MetaInfo is null || !task.MetaInfo.TryGetValue("domainId", out var domainId) || string.IsNullOrEmpty(domainId)
            || !task.MetaInfo.TryGetValue("userId", out var userId) || string.IsNullOrEmpty(userId))
        {
            return null;
        }

        if (task.AccessToken is null)
        {
            _logger.LogError("Не задан accessToken");
            var errorTask = task with
                {
                    MetaInfo = task.MetaInfo ?? new Dictionary<string, string>()
                };
            errorTask.MetaInfo["errorMessage"] = "Не задан accessToken";
            await _taskScheduler.Error(task.TaskId, PushTaskState);
            return null;
        }

        var uploadFilesUrl = GetUploadFilesUrl(task);
        if (uploadFilesUrl is null)
        {
            _logger.LogError("Не удалось вычислить url-адрес для загрузки документов и изображений");
            return null;
        }

        // Every file for a task goes under "<worker name>/<task id>", for example
        // "w1/42/board.json", so concurrent tasks do not overwrite each other's files.
        var boardRootPath = _workerConfiguration.Name + '/' + task.TaskId;
        var processingInfo = new BoardProcessingInfo(task.TaskId, domainId, userId, task.BoardId, boardRootPath, task.AccessToken, uploadFilesUrl);
        return processingInfo;
    }

    /// <summary>
    /// Builds the Talk callback address that receives uploaded images and documents, using the
    /// fixed path /api/miro/exporter/upload; a null result stops the task in
    /// GetBoardProcessingInfo.
    /// </summary>
    private string? GetUploadFilesUrl(WorkerTask task)
    {
        return TalkUrlHelper.GeTalkApiCallbackUrl(task, _workerConfiguration, "/api/miro/exporter/upload");
    }

    /// <summary>
    /// Passed as a callback to the scheduler's Complete and Error methods, which supply the
    /// callback URL and state. The PUT is wrapped in WithRetry, so a failed state push is retried
    /// like a Miro call.
    /// </summary>
    private async Task PushTaskState(string callbackUrl, WorkerTaskState state)
    {
        await WithRetry(async token => { await PushTaskStateInternal(callbackUrl, state, token); });
    }

    private async Task PushTaskStateInternal(string url, WorkerTaskState state, CancellationToken token)
    {
        using var client = new RestClient(url);
        var request = new RestRequest("");
        request.AddBody(state, ContentType.Json);
        // Talk's internal endpoint is authenticated by the configured API key in the X-Auth-Token
        // header, not by the Miro bearer token.
        request.AddHeader("X-Auth-Token", _workerConfiguration.TalkInternalApiKey);
        var response = await client.PutAsync(request, token);
        if (!response.IsSuccessStatusCode)
        {
            _logger.LogError("Ошибка отправки состояния {state} задачи {taskId} на воркере {workerName} в Толк. StatusCode {statusCode}",
                             state.State,
                             state.TaskId,
                             _workerConfiguration.Name,
                             response.StatusCode);
            // The status code is set on the exception because WithRetry reads it to tell a 429
            // apart from other failures.
            throw new HttpRequestException($"Ошибка отправки состояния задачи в Толк. StatusCode: {response.StatusCode}", null, response.StatusCode);
        }
    }

    /// <summary>
    /// Two retry layers. The inner loop catches HttpRequestException with status 429, waits
    /// _tooManyRequestsDelay and tries again without limit. Any other exception reaches the Polly
    /// pipeline, which by default retries every exception except cancellation up to retryCount more
    /// times, one second apart, and then rethrows the last one. With the default of 3, a call is
    /// made at most 4 times, not counting 429 repeats.
    /// </summary>
    private async Task WithRetry(Func<CancellationToken, Task> action, int retryCount = 3)
    {
        var retryOptions = new RetryStrategyOptions
            {
                MaxRetryAttempts = retryCount,
                Delay = TimeSpan.FromSeconds(1)
            };
        var pipeline = new ResiliencePipelineBuilder()
                       .AddRetry(retryOptions)
                       .Build();
        await pipeline.ExecuteAsync(async token =>
            {
                // The loop leaves by break on success or by a rethrow, so only 429 responses
                // repeat the call here.
                while (true)
                {
                    try
                    {
                        await action(token);
                        break;
                    }
                    catch (HttpRequestException ex)
                    {
                        if (ex.StatusCode != HttpStatusCode.TooManyRequests)
                            throw;

                        _logger.LogWarning("Превышение лимита на число запросов к Miro");
                        // Uses the pipeline's token so the wait can be cancelled; no token is
                        // passed to ExecuteAsync, so the pipeline supplies a default one.
                        await Task.Delay(_tooManyRequestsDelay, token);
                    }
                }
            });
    }

    /// <summary>
    /// Same two-layer retry as the non-generic overload, but returns the action's result.
    /// Exceptions such as JsonException raised while parsing inside the action are also retried by
    /// Polly.
    /// </summary>
    private async Task<T> WithRetry<T>(Func<CancellationToken, Task<T>> action, int retryCount = 3)
    {
        var retryOptions = new RetryStrategyOptions
            {
                MaxRetryAttempts = retryCount,
                Delay = TimeSpan.FromSeconds(1)
            };
        var pipeline = new ResiliencePipelineBuilder()
                       .AddRetry(retryOptions)
                       .Build();
        var result = await pipeline.ExecuteAsync(async token =>
            {
                while (true)
                {
                    try
                    {
                        var result = await action(token);
                        return result;
                    }
                    catch (HttpRequestException ex)
                    {
                        if (ex.StatusCode != HttpStatusCode.TooManyRequests)
                            throw;

                        _logger.LogWarning("Превышение лимита на число запросов к Miro");
                        await Task.Delay(_tooManyRequestsDelay, token);
                    }
                }
            });
        return result;
    }

    /// <summary>
    /// Serializes the value to UTF-8 JSON with the shared options and writes it to S3 storage at
    /// the given path. A JsonElement is written as the raw JSON it holds.
    /// </summary>
    private async Task Save<T>(string filePath, T element)
    {
        var elementBytes = JsonSerializer.SerializeToUtf8Bytes(element, JsonUtilities.Options);
        await using var stream = new MemoryStream(elementBytes);
        await _s3FileStorage.Write(filePath, stream);
    }

    /// <summary>
    /// Sends a GET with a Bearer token and parses the body. The caller owns the returned
    /// JsonDocument and must dispose it, which is why every caller wraps it in using. A non-success
    /// status is raised as HttpRequestException with the code, so WithRetry can tell a 429.
    /// </summary>
    private static async Task<JsonDocument> GetJson(string uri, string accessToken, CancellationToken token)
    {
        using var client = new RestClient(uri);
        var request = new RestRequest("");
        request.AddHeader("accept", "application/json");
        request.AddHeader("authorization", $"Bearer {accessToken}");
        var response = await client.GetAsync(request, token);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Miro вернул неверный StatusCode: {response.StatusCode}", null, response.StatusCode);
        return JsonDocument.Parse(response.Content!);
    }

    /// <summary>
    /// Fetches the JSON that Miro returns for an image or document resource URL, whose "url"
    /// property points at the actual file.
    /// </summary>
    private async Task<JsonDocument> GetAttachmentContentInfo(string accessToken, string url, CancellationToken token)
    {
        return await GetJson(url, accessToken, token);
    }

    /// <summary>
    /// Downloads raw bytes with no authorization header, from the file URL taken from the resource
    /// metadata.
    /// </summary>
    private static async Task<byte[]?> GetAttachment(string url, CancellationToken token)
    {
        using var client = new RestClient(url);
        var request = new RestRequest("");
        var response = await client.GetAsync(request, token);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Miro вернул неверный StatusCode: {response.StatusCode}", null, response.StatusCode);
        return response.RawBytes;
    }

    /// <summary>
    /// Only raises the stop flag for the executor loops; there are no resources to release.
    /// </summary>
    public void Dispose()
    {
        _disposed = true;
    }

    /// <summary>
    /// Maps skip and take onto Miro's offset and limit query parameters for one team and returns
    /// the boards of that page. A board without an id raises JsonException, which WithRetry retries
    /// before it fails the call. A null name is kept as null.
    /// </summary>
    public async Task<MiroBoard[]> GetBoards(string accessToken, string teamId, int skip, int take)
    {
        var result = await WithRetry(
                         async token =>
                             {
                                 var queryBuilder = new QueryBuilder
                                     {
                                         {
                                             "team_id", teamId
                                         },
                                         {
                                             "offset", skip.ToString()
                                         },
                                         {
                                             "limit", take.ToString()
                                         }
                                     };
                                 var uriBuilder = new UriBuilder(_miroConfiguration.ApiMiroBoardsUri)
                                     {
                                         Query = queryBuilder.ToString()
                                     };
                                 using var json = await GetJson(uriBuilder.ToString(), accessToken, token);
                                 var data = json.RootElement.GetProperty("data");
                                 var boards = new List<MiroBoard>();
                                 foreach (var element in data.EnumerateArray())
                                 {
                                     var id = element.GetProperty("id").GetString() ?? throw new JsonException("Не задан параметр id доски");
                                     var name = element.GetProperty("name").GetString();
                                     boards.Add(new MiroBoard(id, name));
                                 }

                                 return boards.ToArray();
                             });
        return result;
    }

    /// <summary>
    /// Fetches the single board document at ApiMiroBoardsUri plus "/" plus the board id.
    /// </summary>
    private async Task<JsonDocument> GetBoard(BoardProcessingInfo processingInfo)
    {
        var result = await WithRetry(
                         async token =>
                             {
                                 var uriBuilder = new UriBuilder(_miroConfiguration.ApiMiroBoardsUri + '/' + processingInfo.BoardId);
                                 return await GetJson(uriBuilder.ToString(), processingInfo.AccessToken, token);
                             });
        return result;
    }

    /// <summary>
    /// Runs the four stages one after another, and an exception in any of them stops the rest. Only
    /// the metadata stage returns data, because the board name is needed to report completion.
    /// </summary>
    private async Task<BoardMetaInfo> ProcessBoard(BoardProcessingInfo processingInfo)
    {
        var boardMetaInfo = await ProcessBoardMetaInfo(processingInfo);
        await ProcessBoardItems(processingInfo);
        await ProcessBoardConnectors(processingInfo);
        await ProcessBoardTags(processingInfo);
        return boardMetaInfo;
    }

    private async Task<BoardMetaInfo> ProcessBoardMetaInfo(BoardProcessingInfo processingInfo)
    {
        _logger.LogInformation("Загрузка метаинформации доски");
        // The document is disposed when the method returns; Save and the name read both happen
        // before that.
        using var boardDoc = await GetBoard(processingInfo);
        var boardDocRootElement = boardDoc.RootElement;
        var boardName = boardDocRootElement.GetProperty("name").GetString();

        _logger.LogInformation("Сохранение метаинформации доски");
        await Save($"{processingInfo.BoardRootPath}/board.json", boardDocRootElement);

        return new BoardMetaInfo(boardName);
    }

    /// <summary>
    /// Follows Miro cursor paging. Each page is saved as connectors-NNNNNN.json, with NNNNNN being
    /// the zero-padded page index (connectors-000000.json, connectors-000001.json and so on), and
    /// the loop ends on the first page that has no cursor property or a null cursor.
    /// </summary>
    private async Task ProcessBoardConnectors(BoardProcessingInfo processingInfo)
    {
        _logger.LogInformation("Загрузка коннекторов");
        string? cursor = null;
        var iterator = 0;
        while (true)
        {
            using var boardConnectorsDoc = await GetBoardConnectors(processingInfo, RetrieveElementsLimit, cursor);
            var boardConnectors = boardConnectorsDoc.RootElement;
            await Save($"{processingInfo.BoardRootPath}/connectors-{iterator:D6}.json", boardConnectors);
            cursor = boardConnectors.TryGetProperty("cursor", out var cursorProperty) ? cursorProperty.GetString() : null;
            if (cursor is null)
                break;
            iterator++;
        }
    }

    /// <summary>
    /// Builds the connectors URL with limit and, after the first page, the cursor. The URL is built
    /// inside the retried lambda, so every attempt sends the same request.
    /// </summary>
    private async Task<JsonDocument> GetBoardConnectors(BoardProcessingInfo processingInfo, int limit, string? cursor = null)
    {
        var result = await WithRetry(async token =>
            {
                var queryBuilder = new QueryBuilder
                    {
                        {
                            "limit", limit.ToString()
                        }
                    };
                if (cursor is not null)
                    queryBuilder.Add("cursor", cursor);
                var uriBuilder = new UriBuilder(_miroConfiguration.ApiMiroBoardsUri + '/' + processingInfo.BoardId + "/connectors")
                    {
                        Query = queryBuilder.ToString()
                    };
                var doc = await GetJson(uriBuilder.ToString(), processingInfo.AccessToken, token);
                return doc;
            });
        return result;
    }

    /// <summary>
    /// Picks the items of type "document" on one item page. Items without an id, without a data
    /// object or without data.documentUrl are skipped silently.
    /// </summary>
    private async Task ProcessBoardDocuments(BoardProcessingInfo processingInfo, JsonElement boardItems)
    {
        var elements = boardItems.GetProperty("data").EnumerateArray();
        var documents = elements.Where(elem => elem.TryGetProperty("type", out var type) && type.GetString() == "document");
        foreach (var document in documents)
        {
            if (document.TryGetPropertyValue("id", out var itemId)
                && document.TryGetProperty("data", out var data)
                && data.TryGetPropertyValue("documentUrl", out var documentUrl))
            {
                await ProcessBoardDocument(processingInfo, itemId, documentUrl);
            }
        }
    }

    /// <summary>
    /// Unlike images, a document that yields no file name or no bytes throws, so the whole task
    /// fails and is requeued. Upload info is saved under documents/ with the extension replaced by
    /// .json, for example "345.pdf" gives documents/345.json.
    /// </summary>
    private async Task ProcessBoardDocument(BoardProcessingInfo processingInfo, string itemId, string documentUrl)
    {
        _logger.LogInformation("Загрузка документа {itemId} доски {boardId}", itemId, processingInfo.BoardId);
        var document = await GetBoardDocument(processingInfo.AccessToken, itemId, documentUrl);
        if (document.FileName is null || document.Bytes is null || document.Bytes.Length == 0)
        {
            _logger.LogError("Не удалось загрузить документ {itemId} доски {boardId} из Miro", itemId, processingInfo.BoardId);
            throw new Exception($"Не удалось загрузить документ {itemId} доски {processingInfo.BoardId} из Miro");
        }

        await using var stream = new MemoryStream(document.Bytes);
        var uploadFileInfo = await _fileUploader.Upload(processingInfo.UploadFilesUrl, processingInfo.DomainId, processingInfo.UserId, document.FileName, stream);
        var filePath = $"{processingInfo.BoardRootPath}/documents/{document.FileName}";
        filePath = Path.ChangeExtension(filePath, ".json");
        await Save(filePath, uploadFileInfo);
    }

    /// <summary>
    /// Asks the documentUrl resource for its metadata, takes the file URL from "url", and names the
    /// file with the item id plus the extension of the file URL's path. For example, item 345 with
    /// a path ending in report.pdf gives "345.pdf", and a path with no extension gives just "345".
    /// </summary>
    private async Task<(byte[]? Bytes, string FileName)> GetBoardDocument(string accessToken, string itemId, string url)
    {
        var result = await WithRetry(async token =>
            {
                using var documentRepositoryInfoDoc = await GetAttachmentContentInfo(accessToken, url, token);
                // The resolved url is kept in a local, so every attempt requests the original
                // documentUrl as metadata.
                var fileUrl = documentRepositoryInfoDoc.RootElement.GetProperty("url").GetString()!;
                var builder = new UriBuilder(fileUrl);
                var fileInfo = new FileInfo(builder.Path);
                var extension = fileInfo.Extension;
                var content = await GetAttachment(fileUrl, token);
                return (content, itemId + extension);
            });
        return result;
    }

    /// <summary>
    /// Image counterpart of ProcessBoardDocuments: takes the items of type "image" that have an id
    /// and a data.imageUrl, and skips the rest silently.
    /// </summary>
    private async Task ProcessBoardImages(BoardProcessingInfo processingInfo, JsonElement boardItems)
    {
        var elements = boardItems.GetProperty("data").EnumerateArray();
        var imageElements = elements.Where(elem => elem.TryGetProperty("type", out var type) && type.GetString() == "image");
        foreach (var imageElement in imageElements)
        {
            if (imageElement.TryGetPropertyValue("id", out var itemId)
                && imageElement.TryGetProperty("data", out var data)
                && data.TryGetPropertyValue("imageUrl", out var imageUrl))
            {
                await ProcessBoardImage(processingInfo, itemId, imageUrl);
            }
        }
    }

    /// <summary>
    /// An image that cannot be fetched is logged and skipped, so the task goes on. The saved JSON
    /// holds the uploaded file id, its content type and a thumbhash, which may be null.
    /// </summary>
    private async Task ProcessBoardImage(BoardProcessingInfo processingInfo, string itemId, string imageUrl)
    {
        _logger.LogInformation("Загрузка изображения {itemId} доски {boardId}", itemId, processingInfo.BoardId);
        var image = await GetBoardImage(processingInfo.AccessToken, processingInfo.BoardId, itemId, imageUrl);
        if (image.ImageFileName is null || image.ImageBytes is null || image.ImageBytes.Length == 0)
        {
            _logger.LogError("Не удалось загрузить изображение {itemId} доски {boardId} из Miro", itemId, processingInfo.BoardId);
            return;
        }

        await using var stream = new MemoryStream(image.ImageBytes);
        var uploadFileInfo = await _fileUploader.Upload(processingInfo.UploadFilesUrl, processingInfo.DomainId, processingInfo.UserId, image.ImageFileName, stream);
        // Computed from the bytes that were uploaded, which may already be converted to JPEG.
        var imageThumbHash = GetImageThumbHashSafe(processingInfo.BoardId, itemId, image.ImageFileName, image.ImageBytes);
        var filePath = $"{processingInfo.BoardRootPath}/images/{image.ImageFileName}";
        filePath = Path.ChangeExtension(filePath, ".json");
        await Save(filePath, new
            {
                FileId = uploadFileInfo.FileId,
                ThumbHash = imageThumbHash,
                ContentType = uploadFileInfo.ContentType
            });
    }

    /// <summary>
    /// Returns (null, null) when the metadata has no url or the metadata request answers 400. That
    /// 400 is caught inside the retried lambda, so it is never retried. Other failures go through
    /// WithRetry as usual.
    /// </summary>
    private async Task<(byte[]? ImageBytes, string? ImageFileName)> GetBoardImage(string accessToken, string boardId, string itemId, string url)
    {
        var result = await WithRetry(async token =>
            {
                // Adds or replaces format=original and keeps the other query parameters, for
                // example "?x=1" becomes "?x=1&format=original".
                var builder = new UriBuilder(url);
                var queryString = HttpUtility.ParseQueryString(builder.Query);
                queryString["format"] = "original";
                builder.Query = queryString.ToString();

                string fileUrl;
                try
                {
                    using var documentRepositoryInfoDoc = await GetAttachmentContentInfo(accessToken, builder.ToString(), token);
                    if (!documentRepositoryInfoDoc.RootElement.TryGetPropertyValue("url", out fileUrl))
                        return ((byte[]?)null, (string?)null);
                }
                catch (HttpRequestException ex)
                {
                    if (ex.StatusCode == HttpStatusCode.BadRequest)
                        return ((byte[]?)null, (string?)null);
                    throw;
                }

                builder = new UriBuilder(fileUrl);
                var fileInfo = new FileInfo(builder.Path);
                var extension = fileInfo.Extension;
                var content = await GetAttachment(fileUrl, token);
                // Only files whose extension is not in SupportedImageExtensions are converted, and
                // they are renamed to itemId.jpg. If conversion fails, the original bytes and
                // extension are kept.
                if (!SupportedImageExtensions.Contains(extension) && TryConvertImage(content!, ImageFormat.Jpg, boardId, itemId, out var convertedImage))
                    return (convertedImage, (string?)(itemId + ".jpg"));

                return (content, (string?)(itemId + extension));
            });
        return result;
    }

    /// <summary>
    /// Wraps the image conversion so that any exception becomes a logged warning and a false result
    /// instead of failing the image.
    /// </summary>
    private bool TryConvertImage(byte[] imageSource, ImageFormat format, string boardId, string itemId, out byte[]? resultImage)
    {
        try
        {
            resultImage = ImageUtilities.ConvertImage(imageSource, format);
            return true;
        }
        catch
        {
            _logger.LogWarning("Не удалось сконвертировать изображение с идентификатором {itemId} на доске {boardId}", itemId, boardId);
            resultImage = null;
            return false;
        }
    }

    /// <summary>
    /// Returns null for ".svg" names (matched case-sensitively) and for any failure. Otherwise the
    /// thumbhash is taken from a copy scaled with 100 and 100 as its size arguments.
    /// </summary>
    private string? GetImageThumbHashSafe(string boardId, string itemId, string imageFileName, byte[] imageBytes)
    {
        var fileInfo = new FileInfo(imageFileName);
        var extension = fileInfo.Extension;
        if (extension == ".svg")
            return null;
        try
        {
            return ImageUtilities.GetImageThumbHash(ImageUtilities.ScaleImage(imageBytes, 100, 100));
        }
        catch
        {
            _logger.LogWarning("Не удалось получить thumbHash изображения {imageFileName} с идентификатором {itemId} на доске {boardId}", imageFileName, itemId, boardId);
            return null;
        }
    }

    /// <summary>
    /// Pages through board items by cursor like the connectors stage, saving items-NNNNNN.json. The
    /// images and documents of each page are exported before the next page is requested, while the
    /// page's JsonDocument is still alive.
    /// </summary>
    private async Task ProcessBoardItems(BoardProcessingInfo processingInfo)
    {
        _logger.LogInformation("Загрузка элементов доски");
        string? cursor = null;
        var iterator = 0;
        while (true)
        {
            using var boardItemsDoc = await GetBoardItems(processingInfo, RetrieveElementsLimit, cursor);
            var boardItems = boardItemsDoc.RootElement;
            await Save($"{processingInfo.BoardRootPath}/items-{iterator:D6}.json", boardItems);
            await ProcessBoardImages(processingInfo, boardItems);
            await ProcessBoardDocuments(processingInfo, boardItems);
            cursor = boardItems.TryGetProperty("cursor", out var cursorProperty) ? cursorProperty.GetString() : null;
            if (cursor is null)
                break;
            iterator++;
        }
    }

    /// <summary>
    /// Same request shape as GetBoardConnectors, but against the board's /items endpoint.
    /// </summary>
    private async Task<JsonDocument> GetBoardItems(BoardProcessingInfo processingInfo, int limit, string? cursor = null)
    {
        var result = await WithRetry(async token =>
            {
                var queryBuilder = new QueryBuilder
                    {
                        {
                            "limit", limit.ToString()
                        }
                    };
                if (cursor is not null)
                    queryBuilder.Add("cursor", cursor);
                var uriBuilder = new UriBuilder(_miroConfiguration.ApiMiroBoardsUri + '/' + processingInfo.BoardId + "/items")
                    {
                        Query = queryBuilder.ToString()
                    };
                var doc = await GetJson(uriBuilder.ToString(), processingInfo.AccessToken, token);
                return doc;
            });
        return result;
    }

    /// <summary>
    /// Uses offset paging with a page size of 3 and stops on the first page with fewer than 3 tags.
    /// With 7 tags it reads offsets 0, 3 and 6 and gets 3, 3 and 1 tags. With exactly 6 tags, a
    /// third request returns an empty page that is still saved before the loop ends.
    /// </summary>
    private async Task ProcessBoardTags(BoardProcessingInfo processingInfo)
    {
        _logger.LogInformation("Загрузка тэгов");
        var offset = 0;
        var iterator = 0;
        while (true)
        {
            using var boardTagsDoc = await GetBoardTags(processingInfo, 3, offset);
            var boardTags = boardTagsDoc.RootElement;
            await Save($"{processingInfo.BoardRootPath}/tags-{iterator:D6}.json", boardTags);
            // Overload taking a JsonElement: it fetches the tagged items of every tag on this page
            // before the next page is requested.
            await ProcessBoardTags(processingInfo, boardTags);
            var elements = boardTags.GetProperty("data");
            var elementCount = elements.EnumerateArray().Count();
            if (elementCount < 3)
                break;
            offset += elementCount;
            iterator++;
        }
    }

    private async Task<JsonDocument> GetBoardTags(BoardProcessingInfo processingInfo, int limit, int offset)
    {
        var result = await WithRetry(async token =>
            {
                var queryBuilder = new QueryBuilder
                    {
                        {
                            "limit", limit.ToString()
                        },
                        {
                            "offset", offset.ToString()
                        }
                    };
                var uriBuilder = new UriBuilder(_miroConfiguration.ApiMiroBoardsUri + '/' + processingInfo.BoardId + "/tags")
                    {
                        Query = queryBuilder.ToString()
                    };
                var doc = await GetJson(uriBuilder.ToString(), processingInfo.AccessToken, token);
                return doc;
            });
        return result;
    }

    /// <summary>
    /// Tags whose id is JSON null are skipped. GetProperty still throws if an element has no id
    /// field, which fails the task.
    /// </summary>
    private async Task ProcessBoardTags(BoardProcessingInfo processingInfo, JsonElement boardTags)
    {
        var elements = boardTags.GetProperty("data");
        foreach (var element in elements.EnumerateArray())
        {
            var tagId = element.GetProperty("id").GetString();
            if (tagId is null)
                continue;
            await ProcessBoardTag(processingInfo, tagId);
        }
    }

    /// <summary>
    /// Collects the ids of all items carrying the tag by offset paging with a page size of 3, then
    /// saves them to tags/&lt;tagId&gt;.json. An HttpRequestException still thrown after WithRetry
    /// stops paging, and the ids gathered so far are saved. Other exceptions are not caught here.
    /// </summary>
    private async Task ProcessBoardTag(BoardProcessingInfo processingInfo, string tagId)
    {
        const int limit = 3;
        var offset = 0;
        var itemIds = new List<string?>();
        while (true)
        {
            try
            {
                using var boardItemsDoc = await GetBoardItemsByTag(processingInfo, tagId, limit, offset);
                var elements = boardItemsDoc.RootElement.GetProperty("data");
                var elementCount = elements.EnumerateArray().Count();

                // Keeps nulls when an item id is JSON null. A missing id field throws
                // KeyNotFoundException, which the catch below does not handle.
                itemIds.AddRange(elements.EnumerateArray().Select(element => element.GetProperty("id").GetString()));

                if (elementCount < limit)
                    break;

                offset += elementCount;
            }
            catch (HttpRequestException ex)
            {
                _logger.LogError(ex, "Ошибка загрузки элементов по тэгу {tagId}", tagId);
                break;
            }
        }

        await Save($"{processingInfo.BoardRootPath}/tags/{tagId}.json", new
            {
                ItemIds = itemIds
            });
    }

    /// <summary>
    /// Lists board items filtered by tag_id, with limit and offset, through the same /items
    /// endpoint used for cursor paging.
    /// </summary>
    private async Task<JsonDocument> GetBoardItemsByTag(BoardProcessingInfo processingInfo, string tagId, int limit, int offset)
    {
        var result = await WithRetry(async token =>
            {
                var queryBuilder = new QueryBuilder
                    {
                        {
                            "limit", limit.ToString()
                        },
                        {
                            "offset", offset.ToString()
                        },
                        {
                            "tag_id", tagId
                        }
                    };
                var uriBuilder = new UriBuilder(_miroConfiguration.ApiMiroBoardsUri + '/' + processingInfo.BoardId + "/items")
                    {
                        Query = queryBuilder.ToString()
                    };
                var doc = await GetJson(uriBuilder.ToString(), processingInfo.AccessToken, token);
                return doc;
            });
        return result;
    }
}
