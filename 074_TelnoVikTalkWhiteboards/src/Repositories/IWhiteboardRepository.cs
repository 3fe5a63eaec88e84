/*
 * A board repository that adds one batch call for block-state changes. Through the params
 * collection, callers can pass modifications one by one or as a sequence.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Backyard.Data;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Repositories;

public interface IWhiteboardRepository : IExtendedRepository<Whiteboard>
{
    Task ApplyBlockStateModifications(params IEnumerable<IWhiteboardModification> modifications);
}
