/*
 * Holds the elements of one whiteboard in a concurrent dictionary keyed by board key and object
 * id, and counts inserts and property updates. GetModifications compares incoming properties with
 * the cached ones. It yields an insert for an unknown element, or a property update for each
 * property that is new or wins the merge. ApplyModification then writes these changes into the
 * cache. A lock on each element guards its Properties dictionary, because lookups and writes can
 * reach the same element from different threads.
 */
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Extensions;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Models.Modifications;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Server.Helpers;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TelnoVik.Talk.Whiteboards.Server.Cache;

public sealed class WhiteboardCacheItem
{
    public WhiteboardCacheItem(WhiteboardKey key, IEnumerable<WhiteboardElement> elements)
    {
        Key = key;

        foreach (var element in elements)
        {
            var elementKey = new WhiteboardElementKey(element.BoardKey, element.ObjId);
            // TryAdd keeps the first element when the input holds two with the same key.
            TryAddElement(elementKey, element);
        }
    }

    public WhiteboardKey Key { get; }
    public DateTime LastActivityDate { get; set; } = DateTime.UtcNow;

    private long _addedElementsCount;
    /// <summary>
    /// Both counters are changed only through Interlocked.Increment, so the reads here need no
    /// lock.
    /// </summary>
    public long AddedElementsCount => _addedElementsCount;

    private long _updatedPropertiesCount;
    public long UpdatedPropertiesCount => _updatedPropertiesCount;

    /// <summary>
    /// Builds a new list on every read, tagging telemetry with the board's domain and board ids.
    /// </summary>
    public IEnumerable<KeyValuePair<string, object>> TelemetryTags =>
        new List<KeyValuePair<string, object>>
        {
            new KeyValuePair<string, object>("domainId", Key.DomainId),
            new KeyValuePair<string, object>("boardId", Key.BoardId)
        };

    private readonly ConcurrentDictionary<WhiteboardElementKey, WhiteboardElement> _elements = new();

    public IEnumerable<WhiteboardElement> GetElements()
    {
        return _elements.Values;
    }

    public IEnumerable<IWhiteboardCacheApplicableElementModification> GetModifications(
        WhiteboardElementKey key,
        IEnumerable<WhiteboardSingleProperty> properties)
    {
        // This is an iterator, so the lookup and comparisons run only when the caller enumerates
        // the result.
        var element = TryGetElement(key);
        if (element == null)
        {
            // An unknown element becomes one insert carrying all given properties; ToDictionary
            // throws if two properties share a name.
            yield return new WhiteboardElementInsert(key, new WhiteboardElement
            {
                BoardKey = key.BoardKey,
                ObjId = key.ObjId,
                Properties = properties.ToDictionary(property => property.Name, property => property)
            });
        }
        else
        {
            foreach (var newProperty in properties)
            {
                WhiteboardSingleProperty? cachedProperty;
                lock (element)
                    element.Properties.TryGetValue(newProperty.Name, out cachedProperty);

                // An update is yielded only when the name is not cached, or when merging the new
                // property with the cached one gives back the new property, meaning the new value
                // wins.
                if (cachedProperty == null || newProperty.Merge(cachedProperty) == newProperty)
                    yield return new WhiteboardElementPropertyUpdate(key, element.Id, newProperty);
            }
        }
    }

    public void ApplyModification(IWhiteboardCacheApplicableElementModification modification)
    {
        if (modification is WhiteboardElementInsert insert)
        {
            TryAddElement(insert.ElementKey, insert.Element);
            Interlocked.Increment(ref _addedElementsCount);
        }
        else if (modification is WhiteboardElementPropertyUpdate update)
        {
            var element = TryGetElement(update.ElementKey);
            // An update for an element no longer in the cache is dropped.
            if (element == null) return;

            var propertyName = update.Property.Name;

            lock (element)
            {
                element.ModifyDate = update.Property.ModifyDate;
                // The ref points into the dictionary slot, so an existing property is replaced
                // with one lookup; the lock keeps the dictionary from changing while the ref is
                // held.
                ref var elementRef = ref CollectionsMarshal.GetValueRefOrNullRef(element.Properties, propertyName);
                if (Unsafe.IsNullRef(ref elementRef))
                    element.Properties.Add(propertyName, update.Property);
                else
                    elementRef = update.Property;
            }

            Interlocked.Increment(ref _updatedPropertiesCount);
        }
    }

    internal bool ExceedLimits(int limit, IEnumerable<WhiteboardPropertyBase> properties)
    {
        var elementsCount = _elements.Values.Count;
        // Counts distinct objects among persistent single properties that are not cached yet.
        // Example: limit 100, 98 cached, properties for A, A and B where B is cached; that gives 1
        // new element and 99, so it returns false. With three new objects the total is 101, so it
        // returns true.
        var newElementsCount = properties
                               .OfType<WhiteboardSingleProperty>()
                               .Where(property => property.IsPersistent())
                               .Select(property => new WhiteboardElementKey(Key, property.ObjId))
                               .Distinct()
                               .Count(elementKey => !_elements.ContainsKey(elementKey));

        // With no new elements the answer is false even when the cache already holds more than the
        // limit.
        if (newElementsCount == 0)
            return false;

        return limit < elementsCount + newElementsCount;
    }

    private WhiteboardElement? TryGetElement(WhiteboardElementKey key)
    {
        _elements.TryGetValue(key, out var result);
        return result;
    }

    private void TryAddElement(WhiteboardElementKey key, WhiteboardElement element)
    {
        _elements.TryAdd(key, element);
    }
}
