/*
 * Element storage operations for one board. They apply modifications given as write models, add
 * elements (the only call taking a cancellation token), read or remove all elements of a board,
 * and remove deleted elements against a cutoff date.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;

namespace TelnoVik.Talk.Whiteboards.Services;

public interface IWhiteboardElementService
{
    Task ApplyModifications(IEnumerable<IWhiteboardElementModification> modifications);
    Task AddElements(IEnumerable<WhiteboardElement> elements, CancellationToken token);
    Task<IReadOnlyCollection<WhiteboardElement>> GetElements(WhiteboardKey whiteboardKey);
    Task RemoveAllElements(WhiteboardKey whiteboardKey);
    Task RemoveDeletedElements(WhiteboardKey whiteboardKey, DateTime toModifyDate);
}
