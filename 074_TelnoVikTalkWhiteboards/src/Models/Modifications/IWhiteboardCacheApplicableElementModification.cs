/*
 * An element modification that also names its target element through ElementKey, in addition to
 * producing a write model.
 */
using MongoDB.Driver;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Models.Modifications;

public interface IWhiteboardCacheApplicableElementModification : IWhiteboardElementModification
{
    WhiteboardElementKey ElementKey { get; }
}
