/*
 * Backs the controller with token exchange, paged board listing and task queuing, and also starts
 * processing.
 */
using TelnoVik.Talk.MiroExporter.Models;

namespace TelnoVik.Talk.MiroExporter.Services;

public interface IWorkerService
{
    Task<string> GetAccessToken(string code, string clientId, string clientSecret, string redirectUri);
    Task<MiroBoard[]> GetBoards(string accessToken, string teamId, int skip, int take);
    Task<WorkerTaskState[]> Enqueue(WorkerTask[] task);
    Task Start();
}
