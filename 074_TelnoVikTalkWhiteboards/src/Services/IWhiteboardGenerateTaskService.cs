/*
 * Stores generation tasks and marks each one as a success or as an error with a code and a
 * message. A task is addressed by domain, board key and task id.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Services;

public interface IWhiteboardGenerateTaskService
{
    Task Add(WhiteboardGenerateTask task);

    Task<WhiteboardGenerateTask> Get(string domainId, string whiteboardKey, string taskId);

    Task SetSuccess(string domainId, string whiteboardKey, string taskId);

    Task SetError(string domainId, string whiteboardKey, string taskId, string errorCode, string errorMessage);
}
