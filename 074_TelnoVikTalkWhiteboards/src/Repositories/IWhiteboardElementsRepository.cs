/*
 * An element repository that adds batch application of modifications on top of the extended
 * repository. Each modification supplies its own MongoDB write model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Backyard.Data;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models.Modifications;

namespace TelnoVik.Talk.Whiteboards.Repositories;

public interface IWhiteboardElementsRepository : IExtendedRepository<WhiteboardElement>
{
    Task ApplyModifications(IEnumerable<IWhiteboardElementModification> modifications);
}
