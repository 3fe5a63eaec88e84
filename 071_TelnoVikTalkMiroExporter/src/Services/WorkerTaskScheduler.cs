/*
 * Keeps worker tasks as JSON files in S3 storage, one folder per state, and passes groups of them
 * through an unbounded in-memory channel. Enqueue saves each task and writes the saved ones as one
 * group; Dequeue takes a group and re-reads each task from storage, keeping only those still
 * scheduled. Complete and Error move a task into a final-state folder and notify a callback URL
 * built from the task. Start reloads this worker's scheduled files into the channel, grouped by
 * access token. _queueSize tracks how many tasks sit in channel groups, for logging.
 */
using System.Runtime.Serialization;
using System.Text.Json;
using System.Threading.Channels;

using TelnoVik.Talk.MiroExporter.ApiExecuting;
using TelnoVik.Talk.MiroExporter.Configuration;
using TelnoVik.Talk.MiroExporter.Helpers;
using TelnoVik.Talk.MiroExporter.Models;

namespace TelnoVik.Talk.MiroExporter.Services;

public class WorkerTaskScheduler(
    WorkerConfiguration configuration,
    IS3FileStorage s3FileStorage,
    ILogger<WorkerTaskScheduler> logger
) : IWorkerTaskScheduler
{
    /// <summary>
    /// Returns one state per input task, in input order; a failed save yields an Error state
    /// carrying the exception message and leaves that task out of the group, while the others still
    /// go in.
    /// </summary>
    public async Task<WorkerTaskState[]> Enqueue(WorkerTask[] taskGroup)
    {
        var taskStates = new List<WorkerTaskState>();
        var enqueuedTaskGroup = new List<WorkerTask>();

        foreach (var task in taskGroup)
        {
            var taskState = new WorkerTaskState(task.TaskId, configuration.Name, task.BoardId, task.CurrentState);
            try
            {
                await Save(task);
                taskStates.Add(taskState);
                enqueuedTaskGroup.Add(task);
            }
            catch (Exception exc)
            {
                taskStates.Add(taskState with { State = WorkerTaskStateEnum.Error, ErrorMessage = exc.Message });
            }
        }

        Interlocked.Add(ref _queueSize, enqueuedTaskGroup.Count);
        // If every save failed, an empty group is still written, and Dequeue returns an empty
        // array for it.
        await _tasksQueue.Writer.WriteAsync(enqueuedTaskGroup.ToArray());

        logger.LogInformation("Размер очереди задач на воркерее {workerName} равен {queueSize}", configuration.Name, _queueSize);

        return taskStates.ToArray();
    }

    /// <summary>
    /// Waits until a group is available; the stored file, not the queued copy, decides the result.
    /// </summary>
    public async Task<WorkerTask[]> Dequeue()
    {
        var taskGroup = await _tasksQueue.Reader.ReadAsync();
        Interlocked.Add(ref _queueSize, -taskGroup.Length);
        logger.LogInformation("Размер очереди задач на воркерее {workerName} равен {queueSize}", configuration.Name, _queueSize);

        var tasks = new List<WorkerTask>();
        foreach (var task in taskGroup)
        {
            WorkerTask realTask;
            try
            {
                realTask = await Read(task.TaskId);
            }
            catch (FileNotFoundException)
            {
                // A missing file means the task left the scheduled and exported folders after it
                // was queued, so it is skipped.
                continue;
            }
            // A task completed meanwhile is found under tasks/exported with state Completed and
            // dropped here.
            if (realTask.CurrentState == WorkerTaskStateEnum.Scheduled)
                tasks.Add(realTask);
        }

        return tasks.ToArray();
    }

    public async Task<WorkerTaskState> Complete(string taskId, MiroBoard loadedBoard, Func<string, WorkerTaskState, Task> afterSave)
    {
        var task = await Read(taskId);

        task = task with { CurrentState = WorkerTaskStateEnum.Completed, MetaInfo = task.MetaInfo ?? new Dictionary<string, string>(), WorkerName = configuration.Name };
        // Dictionary.Add throws if "boardTitle" is already present.
        task.MetaInfo.Add("boardTitle", loadedBoard.Title);
        // Saving before the callback keeps the task completed even if the callback fails.
        await Save(task);

        var state = new WorkerTaskState(task.TaskId, configuration.Name, task.BoardId, task.CurrentState);

        var callbackUrl = GetTaskCompleteCallbackUrl(task);
        if (callbackUrl == null)
            return state;

        // Callback exceptions are swallowed; the completed state is returned either way.
        try
        {
            await afterSave(callbackUrl, state);
        }
        catch
        {
            // ignored
        }

        return state;
    }

    /// <summary>
    /// A null result means no callback is made.
    /// </summary>
    private string? GetTaskCompleteCallbackUrl(WorkerTask task)
    {
        return TalkUrlHelper.GeTalkApiCallbackUrl(task, configuration, "/api/miro/exporter/task/state");
    }

    public async Task<WorkerTaskState> Error(string taskId, Func<string, WorkerTaskState, Task> beforeSave)
    {
        var task = await Read(taskId);

        task = task with { CurrentState = WorkerTaskStateEnum.Error, MetaInfo = task.MetaInfo ?? new Dictionary<string, string>(), WorkerName = configuration.Name };

        // The error message comes from the task's "errorMessage" entry, or is null when there is
        // none.
        var state = new WorkerTaskState(task.TaskId, configuration.Name, task.BoardId, task.CurrentState) { ErrorMessage = task.MetaInfo.TryGetValue("errorMessage", out var message) ? message : null };
        var callbackUrl = GetTaskCompleteCallbackUrl(task);

        // The callback runs before the save; if either throws, the task is stored as
        // UnconfirmedError under tasks/export-error instead, though the returned state still says
        // Error. An exception from that second save propagates.
        try
        {
            if (callbackUrl != null)
                await beforeSave(callbackUrl, state);
            await Save(task);
        }
        catch
        {
            task = task with { CurrentState = WorkerTaskStateEnum.UnconfirmedError };
            await Save(task);
        }

        return state;
    }

    /// <summary>
    /// Each file under this worker's scheduled folder is read and counted, so a malformed file
    /// stops the reload with an exception.
    /// </summary>
    public async Task Start()
    {
        var rootPath = GetStateRootPath(WorkerTaskStateEnum.Scheduled);
        var taskGroups = new Dictionary<string, List<WorkerTask>>();
        await foreach (var filePath in s3FileStorage.List(rootPath))
        {
            var task = await ReadInternal(filePath);
            Interlocked.Increment(ref _queueSize);
            logger.LogInformation("Размер очереди задач на воркерее {workerName} равен {queueSize}", configuration.Name, _queueSize);

            // Grouping by AccessToken gives each queued group a single token.
            if (taskGroups.ContainsKey(task.AccessToken))
                taskGroups[task.AccessToken].Add(task);
            else
                taskGroups.Add(task.AccessToken, new List<WorkerTask>(1) { task });
        }

        foreach (var taskGroup in taskGroups)
        {
            await _tasksQueue.Writer.WriteAsync(taskGroup.Value.ToArray());
        }
    }

    /// <summary>
    /// Only the scheduled folder is prefixed by the worker name; for worker "w1" a task lands at
    /// "w1/tasks/scheduled/&lt;id&gt;.json", while completed tasks share
    /// "tasks/exported/&lt;id&gt;.json" across workers. Any other state throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private string GetStateRootPath(WorkerTaskStateEnum state)
    {
        return state switch
        {
            WorkerTaskStateEnum.Scheduled => configuration.Name + "/tasks/scheduled",
            WorkerTaskStateEnum.Completed => "tasks/exported",
            WorkerTaskStateEnum.Error => "tasks/complete-error",
            WorkerTaskStateEnum.UnconfirmedError => "tasks/export-error",
            _ => throw new ArgumentOutOfRangeException(nameof(state), state, null)
        };
    }

    /// <summary>
    /// Looks in this worker's scheduled folder, then in tasks/exported; tasks in either error
    /// folder are reported as not found.
    /// </summary>
    private async Task<WorkerTask> Read(string taskId)
    {
        var path = GetStateRootPath(WorkerTaskStateEnum.Scheduled) + "/" + taskId + ".json";
        if (!await s3FileStorage.Exists(path))
        {
            path = GetStateRootPath(WorkerTaskStateEnum.Completed) + "/" + taskId + ".json";
            if (!await s3FileStorage.Exists(path))
                throw new FileNotFoundException("Задача планировщика не найдена", path);
        }

        var task = await ReadInternal(path);

        return task;
    }

    private async Task<WorkerTask> ReadInternal(string path)
    {
        await using var stream = await s3FileStorage.Read(path);
        // A JSON literal null deserializes to null and is turned into a SerializationException.
        if (JsonSerializer.Deserialize<WorkerTask>(stream) is not { } task)
            throw new SerializationException("Ошибка десериалзиации задачи планировщика");
        return task;
    }

    private async Task Save(WorkerTask task)
    {
        var bytes = JsonSerializer.SerializeToUtf8Bytes(task);
        await using var stream = new MemoryStream(bytes);

        var scheduledPath = GetStateRootPath(WorkerTaskStateEnum.Scheduled) + "/" + task.TaskId + ".json";
        var path = GetStateRootPath(task.CurrentState) + "/" + task.TaskId + ".json";

        // The new location is written before the scheduled copy is deleted, so a failure in
        // between leaves the task in both folders, and Read still finds the scheduled copy first.
        await s3FileStorage.Write(path, stream);
        if (task.CurrentState != WorkerTaskStateEnum.Scheduled)
            await s3FileStorage.Delete(scheduledPath);
    }

    /// <summary>
    /// Each item is a whole group of tasks; being unbounded, WriteAsync does not wait for readers.
    /// </summary>
    private readonly Channel<WorkerTask[]> _tasksQueue = Channel.CreateUnbounded<WorkerTask[]>();
    /// <summary>
    /// Changed only through Interlocked; the logged value can already include other callers'
    /// changes.
    /// </summary>
    private volatile int _queueSize;
}
