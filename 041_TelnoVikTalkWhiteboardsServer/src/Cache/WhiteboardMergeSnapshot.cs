/*
 * Collects incoming property changes into a three-level map from board key to object id to
 * property name. Repeated values for the same property are merged, so each name holds one combined
 * value. The two outer classes create inner levels on first access through GetOrAdd and enumerate
 * their dictionaries. The element level inserts a new name or merges into the stored value. All
 * levels use plain, unsynchronized Dictionary instances.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TelnoVik.Talk.Whiteboards.Extensions;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Server.Cache;

public class WhiteboardElementMergeSnapshot
{
    public void Add(string propertyName, WhiteboardSingleProperty property)
    {
        // Takes a ref to the slot, so the stored value is replaced by its merge with the incoming
        // one using a single lookup.
        ref var targetProperty = ref CollectionsMarshal.GetValueRefOrNullRef(_properties, propertyName);
        if (Unsafe.IsNullRef(ref targetProperty))
            _properties.Add(propertyName, property);
        else
            targetProperty = targetProperty.Merge(property);
    }

    public IEnumerable<WhiteboardSingleProperty> Properties => _properties.Values;

    private readonly Dictionary<string, WhiteboardSingleProperty> _properties = new();
}

public class WhiteboardMergeSnapshot : IEnumerable<KeyValuePair<string, WhiteboardElementMergeSnapshot>>
{
    /// <summary>
    /// Creates and stores an empty element entry on first request for an object id.
    /// </summary>
    public WhiteboardElementMergeSnapshot GetOrAdd(string objId)
    {
        if (_elements.TryGetValue(objId, out var result))
            return result;
        result = new WhiteboardElementMergeSnapshot();
        _elements.Add(objId, result);
        return result;
    }

    public IEnumerator<KeyValuePair<string, WhiteboardElementMergeSnapshot>> GetEnumerator()
    {
        return _elements.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private readonly Dictionary<string, WhiteboardElementMergeSnapshot> _elements = new();
}

public class WhiteboardsMergeSnapshot : IEnumerable<KeyValuePair<WhiteboardKey, WhiteboardMergeSnapshot>>
{
    public WhiteboardMergeSnapshot GetOrAdd(WhiteboardKey key)
    {
        if (_boards.TryGetValue(key, out var result))
            return result;
        result = new WhiteboardMergeSnapshot();
        _boards.Add(key, result);
        return result;
    }

    /// <summary>
    /// Counts boards only, so a board created through GetOrAdd with no elements still makes the
    /// snapshot non-empty.
    /// </summary>
    public bool IsEmpty()
    {
        return _boards.Count == 0;
    }

    public IEnumerator<KeyValuePair<WhiteboardKey, WhiteboardMergeSnapshot>> GetEnumerator()
    {
        return _boards.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private readonly Dictionary<WhiteboardKey, WhiteboardMergeSnapshot> _boards = new();
}
