/*
 * Stores whiteboard generation task records and updates their outcome, each task being found by
 * the triple of domain id, whiteboard key and task id. Add inserts a record, Get reads one back by
 * the triple, and SetSuccess or SetError change the stored record in place through a filter and
 * update pair built on that same triple.
 */
using Backyard.Data.Extensions;

using MongoDB.Driver;

using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Enums;

namespace TelnoVik.Talk.Whiteboards.Services;

public class WhiteboardGenerateTaskService : IWhiteboardGenerateTaskService
{
    public WhiteboardGenerateTaskService(IExtendedRepository<WhiteboardGenerateTask> repository)
    {
        _repository = repository;
    }

    public async Task Add(WhiteboardGenerateTask task)
    {
        await _repository.AddAsync(task);
    }

    public async Task<WhiteboardGenerateTask> Get(string domainId, string whiteboardKey, string taskId)
    {
        // FirstOrDefaultAsync gives null when no task matches all three values, so callers must
        // handle a missing task.
        return await _repository.GetAll().FirstOrDefaultAsync(
            task =>
                task.DomainId == domainId &&
                task.WhiteboardKey == whiteboardKey &&
                task.TaskId == taskId
        );
    }

    public async Task SetSuccess(string domainId, string whiteboardKey, string taskId)
    {
        var filter = Builders<WhiteboardGenerateTask>.Filter.Where(
            task =>
                task.DomainId == domainId &&
                task.WhiteboardKey == whiteboardKey &&
                task.TaskId == taskId
        );
        // Only State is written, so any ErrorCode and ErrorMessage already on the record are left
        // as they were.
        var update = Builders<WhiteboardGenerateTask>.Update.Set(t => t.State, WhiteboardGenerateTaskState.Success);

        await _repository.TryUpdateOne(filter, update);
    }

    public async Task SetError(string domainId, string whiteboardKey, string taskId, string errorCode, string errorMessage)
    {
        var filter = Builders<WhiteboardGenerateTask>.Filter.Where(
            task =>
                task.DomainId == domainId &&
                task.WhiteboardKey == whiteboardKey &&
                task.TaskId == taskId
        );
        // The chained Set calls form one update definition, so the state and both error fields go
        // to the repository in a single TryUpdateOne call with the same filter.
        var update = Builders<WhiteboardGenerateTask>.Update
                                                     .Set(t => t.State, WhiteboardGenerateTaskState.Error)
                                                     .Set(t => t.ErrorCode, errorCode)
                                                     .Set(t => t.ErrorMessage, errorMessage);

        await _repository.TryUpdateOne(filter, update);
    }

    private readonly IExtendedRepository<WhiteboardGenerateTask> _repository;
}
