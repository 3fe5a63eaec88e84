/*
 * Request data for one board task, converted into a new scheduled WorkerTask with a fresh GUID id.
 */
namespace TelnoVik.Talk.MiroExporter.Models;

public record QueueWorkerTaskOptions(string AccessToken, string BoardId, Dictionary<string, string> MetaInfo)
{
    public WorkerTask ToWorkerTask()
    {
        return new WorkerTask(null, Guid.NewGuid().ToString(), AccessToken, BoardId, MetaInfo, WorkerTaskStateEnum.Scheduled, 0);
    }
}
