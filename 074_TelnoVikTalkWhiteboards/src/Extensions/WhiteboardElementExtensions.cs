/*
 * Reads a typed leaf value from an element's nested properties by following a name path. The first
 * name picks a root property, and each later name descends into an object value. An empty path, a
 * missing name, a step that is not an object, or a leaf of another exact type yields default. For
 * example, a leaf stored as int is not returned when T is long.
 */
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Extensions;

internal static class WhiteboardElementExtensions
{
    internal static T? GetSimplePropertyValue<T>(this WhiteboardElement element, params string[] path)
    {
        if (path.Length == 0)
        {
            return default!;
        }

        if (!element.Properties.TryGetValue(path[0], out var rootProperty))
        {
            return default!;
        }

        var currentValue = rootProperty.Value;

        for (var i = 1; i < path.Length; i++)
        {
            if (currentValue is not WhiteboardObjectPropertyValue objectValue ||
                !objectValue.Value.TryGetValue(path[i], out var nextValue))
            {
                return default!;
            }

            currentValue = nextValue;
        }

        return currentValue is WhiteboardSimplePropertyValue<T> leaf ? leaf.Value : default!;
    }
}
