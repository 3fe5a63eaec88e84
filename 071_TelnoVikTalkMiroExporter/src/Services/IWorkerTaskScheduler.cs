/*
 * Queues, dequeues, completes and fails tasks. Complete and Error take a callback that receives a
 * nullable string and the task state.
 */
using TelnoVik.Talk.MiroExporter.Models;

namespace TelnoVik.Talk.MiroExporter.Services;

public interface IWorkerTaskScheduler
{
    Task<WorkerTaskState[]> Enqueue(WorkerTask[] taskGroup);
    Task<WorkerTask[]> Dequeue();
    Task<WorkerTaskState?> Complete(string taskId, MiroBoard? loadedBoards, Func<string?, WorkerTaskState, Task> beforeSave);
    Task<WorkerTaskState?> Error(string taskId, Func<string?, WorkerTaskState, Task> beforeSave);
    Task Start();
}
