/*
 * Declares a per-board cache of whiteboard elements. It covers reading and loading elements,
 * turning a merge snapshot into modifications and applying them, and checking an element limit for
 * incoming properties.
 */
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Server.Cache;

public interface IWhiteboardCache
{
    bool TryGetElements(WhiteboardKey key, out IEnumerable<WhiteboardElement> elements);
    bool TryAddElements(WhiteboardKey key, IEnumerable<WhiteboardElement> elements);

    IAsyncEnumerable<IWhiteboardCacheApplicableElementModification> GetModifications(WhiteboardsMergeSnapshot snapshot);

    Task ApplyModifications(IEnumerable<IWhiteboardCacheApplicableElementModification> modifications);

    bool CheckLimitExceeded(WhiteboardKey key, IEnumerable<WhiteboardPropertyBase> properties);

    /// <summary>
    /// These internal members let WhiteboardCacheRefresher list cache items and evict inactive
    /// boards.
    /// </summary>
    internal IEnumerable<WhiteboardCacheItem> GetCacheItems();
    internal bool TryRemoveCacheItem(WhiteboardKey key);
}
