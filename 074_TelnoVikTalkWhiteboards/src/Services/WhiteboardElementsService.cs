/*
 * Gives whiteboard element storage a service interface by passing calls on to one repository.
 * Elements belong to a board through BoardKey, and every query and delete filters on it.
 */
using Backyard.Data.Extensions;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;
using TelnoVik.Talk.Whiteboards.Repositories;

namespace TelnoVik.Talk.Whiteboards.Services;

public class WhiteboardElementsService : IWhiteboardElementService
{
    public WhiteboardElementsService(IWhiteboardElementsRepository repository)
    {
        _repository = repository;
    }

    public async Task ApplyModifications(IEnumerable<IWhiteboardElementModification> modifications)
    {
        await _repository.ApplyModifications(modifications);
    }

    public async Task AddElements(IEnumerable<WhiteboardElement> elements, CancellationToken token)
    {
        await _repository.AddAllAsync(elements, token);
    }

    /// <summary>
    /// Loads every element of the board into a list, including ones flagged Deleted.
    /// </summary>
    public async Task<IReadOnlyCollection<WhiteboardElement>> GetElements(WhiteboardKey whiteboardKey)
    {
        return await _repository.GetAll()
                                .Where(e => e.BoardKey == whiteboardKey)
                                .ToListAsync();
    }

    public async Task RemoveAllElements(WhiteboardKey whiteboardKey)
    {
        await _repository.DeleteAllAsync(e => e.BoardKey == whiteboardKey);
    }

    /// <summary>
    /// Removes only elements flagged Deleted whose ModifyDate is at or before toModifyDate. Deleted
    /// elements changed after that date stay.
    /// </summary>
    public async Task RemoveDeletedElements(WhiteboardKey whiteboardKey, DateTime toModifyDate)
    {
        await _repository.DeleteAllAsync(e => e.BoardKey == whiteboardKey
                                              && e.ModifyDate <= toModifyDate
                                              && e.Deleted);
    }

    private readonly IWhiteboardElementsRepository _repository;
}
