/*
 * Builds and reads board property values. These values form a tree of typed simple leaves, arrays,
 * and objects keyed by name. A single property wraps one value with an object id, a name, an
 * element type, a revision and an optional random nonce. The public CreateProperty overloads wrap
 * raw values and pass them to one private constructor, which defaults to revision 0 with a nonce.
 * The readers return false instead of throwing when a name is missing or holds another kind of
 * value.
 */
using System.Diagnostics.CodeAnalysis;
using TelnoVik.Talk.Whiteboards.Properties;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Helpers;

public static class WhiteboardPropertyHelper
{
    /// <summary>
    /// Only a leaf of exactly WhiteboardSimplePropertyValue&lt;T&gt; matches, so an int leaf is not
    /// found when T is double. On failure, value is default.
    /// </summary>
    public static bool TryGetSimplePropertyValue<T>(this WhiteboardObjectPropertyValue objectProperty, string propertyName, out T value)
    {
        if (objectProperty.TryGetPropertyValue<WhiteboardSimplePropertyValue<T>>(propertyName, out var simpleProperty))
        {
            value = simpleProperty.Value;
            return true;
        }

        value = default!;
        return false;
    }

    /// <summary>
    /// Returns false for a missing name or a non-array value; when it returns true, value is
    /// non-null.
    /// </summary>
    public static bool TryGetArrayPropertyValue(this WhiteboardObjectPropertyValue objectProperty, string propertyName, [NotNullWhen(true)] out WhiteboardArrayPropertyValue? value)
    {
        return objectProperty.TryGetPropertyValue(propertyName, out value);
    }

    /// <summary>
    /// Each array element is wrapped separately before being stored as an array value.
    /// </summary>
    public static WhiteboardSingleProperty CreateProperty<T>(string objId, string propertyName, string elementType, bool withNonce, int rev, T[] value)
    {
        var typedValue = CreateArrayPropertyValue(value);
        return CreateProperty(objId, propertyName, elementType, withNonce, rev, typedValue);
    }

    public static WhiteboardSingleProperty CreateProperty<T>(string objId, string propertyName, string elementType, T[] value)
    {
        return CreateProperty(objId, propertyName, elementType, true, 0, value);
    }

    /// <summary>
    /// A value that is already a property value, such as an object or array value, is kept as is
    /// rather than nested inside a leaf.
    /// </summary>
    public static WhiteboardSingleProperty CreateProperty<T>(string objId, string propertyName, string elementType, bool withNonce, int rev, T value)
    {
        var typedValue = WrapPropertyValue(value);
        return CreateProperty(objId, propertyName, elementType, withNonce, rev, typedValue);
    }

    public static WhiteboardSingleProperty CreateProperty<T>(string objId, string propertyName, string elementType, T value)
    {
        var typedValue = WrapPropertyValue(value);
        return CreateProperty(objId, propertyName, elementType, true, 0, typedValue);
    }

    /// <summary>
    /// Stores the position under the name pos2 as an object holding a two-number coords array.
    /// parentId is added only when it is non-empty.
    /// </summary>
    public static WhiteboardSingleProperty CreatePositionProperty(string objId, string elementType, double x, double y, string? parentId = null)
    {
        var value = new WhiteboardObjectPropertyValue
                    {
                        Value =
                            {
                                ["coords"] = CreateArrayPropertyValue(x, y)
                            }
                    };
        if (!string.IsNullOrEmpty(parentId))
        {
            value.Value["parentId"] = new WhiteboardSimplePropertyValue<string>(parentId);
        }

        return CreateProperty(objId, "pos2", elementType, true, 0, value);
    }

    /// <summary>
    /// Nests the size value under the size property's own name, beside an offset of (0, 0), inside
    /// a dims property. Only the inner property's value is kept, so its nonce is discarded.
    /// </summary>
    public static WhiteboardSingleProperty CreateDimensionsProperty(string objId, string elementType, double width, double height)
    {
        var sizeProperty = CreateSizeProperty(objId, elementType, width, height);
        var value = new WhiteboardObjectPropertyValue
                    {
                        Value =
                            {
                                [sizeProperty.Name] = sizeProperty.Value,
                                ["offset"] = CreateArrayPropertyValue(0, 0)
                            }
                    };
        return CreateProperty(objId, "dims", elementType, true, 0, value);
    }

    public static WhiteboardSingleProperty CreateSizeProperty(string objId, string elementType, double width, double height)
    {
        return CreateProperty(objId, "size", elementType, true, 0, [width, height]);
    }

    public static WhiteboardArrayPropertyValue CreateArrayPropertyValue<T>(params T[] values)
    {
        return new WhiteboardArrayPropertyValue
               {
                   Value = values.Select(WrapPropertyValue).ToList()
               };
    }

    /// <summary>
    /// Entries with a null value are left out, and a duplicate key makes ToDictionary throw. Other
    /// values go through the runtime-typed wrapper, so an unsupported type throws
    /// NotSupportedException.
    /// </summary>
    public static WhiteboardObjectPropertyValue CreateObjectPropertyValue(params (string key, object? value)[] keyValues)
    {
        return new WhiteboardObjectPropertyValue
               {
                   Value = keyValues.Where(kv => kv.value != null).ToDictionary(kv => kv.key, kv => WrapPropertyValue(kv.value))
               };
    }

    /// <summary>
    /// Accepts only string, int, long, double, float and bool; any other type, such as decimal,
    /// throws.
    /// </summary>
    public static WhiteboardPropertyValueBase CreateSimplePropertyValue(object? value)
    {
        return value switch
               {
                   string stringValue => new WhiteboardSimplePropertyValue<string>(stringValue),
                   int intValue       => new WhiteboardSimplePropertyValue<int>(intValue),
                   long longValue     => new WhiteboardSimplePropertyValue<long>(longValue),
                   double doubleValue => new WhiteboardSimplePropertyValue<double>(doubleValue),
                   float floatValue   => new WhiteboardSimplePropertyValue<float>(floatValue),
                   bool boolValue     => new WhiteboardSimplePropertyValue<bool>(boolValue),
                   _                  => throw new NotSupportedException($"Unsupported whiteboard simple property type: {value.GetType()}")
               };
    }

    /// <summary>
    /// When withNonce is set, the nonce is a random 5-character key, otherwise it is null; Merge
    /// compares nonces to break revision ties.
    /// </summary>
    private static WhiteboardSingleProperty CreateProperty(string objId, string propertyName, string elementType, bool withNonce, int rev, WhiteboardPropertyValueBase value)
    {
        return new WhiteboardSingleProperty
               {
                   ObjId = objId,
                   Name = propertyName,
                   Nonce = withNonce ? WhiteboardsHelper.CreateKey(5) : null,
                   Rev = rev,
                   Type = elementType,
                   Value = value
               };
    }

    /// <summary>
    /// The leaf type comes from the generic T at the call site with no runtime type check, so a
    /// call with T = object produces an object-typed leaf.
    /// </summary>
    public static WhiteboardPropertyValueBase WrapPropertyValue<T>(T value)
    {
        return value as WhiteboardPropertyValueBase ?? new WhiteboardSimplePropertyValue<T>(value);
    }

    /// <summary>
    /// This overload instead picks the leaf type from the value's runtime type through
    /// CreateSimplePropertyValue.
    /// </summary>
    private static WhiteboardPropertyValueBase WrapPropertyValue(object? value)
    {
        return value as WhiteboardPropertyValueBase ?? CreateSimplePropertyValue(value);
    }

    /// <summary>
    /// A null object property returns false instead of throwing.
    /// </summary>
    private static bool TryGetPropertyValue<T>(this WhiteboardObjectPropertyValue objectProperty, string propertyName, [NotNullWhen(true)] out T? value)
        where T : WhiteboardPropertyValueBase
    {
        if (objectProperty == null)
        {
            value = null;
            return false;
        }

        if (objectProperty.Value.TryGetValue(propertyName, out var propValue))
        {
            if (propValue is T typedValue)
            {
                value = typedValue;
                return true;
            }
        }

        value = null;
        return false;
    }
}
