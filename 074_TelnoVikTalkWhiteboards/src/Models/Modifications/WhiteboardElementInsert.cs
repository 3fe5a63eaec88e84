/*
 * Represents adding one whiteboard element under its key, as a modification that can also be
 * applied to a cache.
 */
using MongoDB.Driver;

using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Models.Modifications;

public record WhiteboardElementInsert(
    WhiteboardElementKey ElementKey,
    WhiteboardElement Element) : IWhiteboardCacheApplicableElementModification
{
    /// <summary>
    /// Only an element with a null or empty Id becomes an InsertOneModel; an element with an Id
    /// returns null, meaning no database write.
    /// </summary>
    public WriteModel<WhiteboardElement>? ToWriteModel() =>
        string.IsNullOrEmpty(Element.Id) ? new InsertOneModel<WhiteboardElement>(Element) : null;
}
