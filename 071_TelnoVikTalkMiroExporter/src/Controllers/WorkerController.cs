/*
 * Exposes three HTTP endpoints, each of which forwards to the injected worker service. They
 * exchange an authorization code for an access token, list a team's boards one page at a time, and
 * queue board export tasks. The token and board endpoints turn any exception into a 400 response
 * that carries the exception message. The queue endpoint does not catch exceptions, so they
 * propagate to the caller. It converts every posted option to a task first and then hands the
 * whole batch over in a single call.
 */
using Microsoft.AspNetCore.Mvc;

using TelnoVik.Talk.MiroExporter.Models;
using TelnoVik.Talk.MiroExporter.Services;

namespace TelnoVik.Talk.MiroExporter.Controllers;

[ApiController]
public class WorkerController : ControllerBase
{
    private readonly IWorkerService _workerService;

    public WorkerController(IWorkerService workerService)
    {
        _workerService = workerService;
    }

    [HttpGet]
    [Route("access-token")]
    public async Task<ActionResult<string>> GetAccessToken(string code, string clientId, string clientSecret, string redirectUri)
    {
        try
        {
            var token = await _workerService.GetAccessToken(code, clientId, clientSecret, redirectUri);
            return token;
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet]
    [Route("boards")]
    public async Task<ActionResult<MiroBoard[]>> GetBoards(string accessToken, string teamId, int skip, int take)
    {
        try
        {
            // Paging is checked before the service is called: skip must be zero or more and take
            // must be from 1 to 50, so skip 0 with take 51 gets a 400.
            if (skip < 0)
                return BadRequest("Параметр offset не может быть меньше 0");
            if (take < 1 || take > 50)
                return BadRequest("Параметр limit не может быть меньше 1 и больше 50");

            var boards = await _workerService.GetBoards(accessToken, teamId, skip, take);
            return boards;
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpPost]
    [Route("tasks/queue")]
    public async Task<WorkerTaskState[]> EnqueueBoard([FromBody] QueueWorkerTaskOptions[] options)
    {
        // Each option becomes exactly one task, and the states returned by the service go back to
        // the caller unchanged.
        var queueTasks = options
            .Select(option => option.ToWorkerTask())
            .ToArray();

        var result = await _workerService.Enqueue(queueTasks);

        return result;
    }
}
