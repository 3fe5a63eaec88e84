/*
 * Wraps a single typed property value, stored in BSON under the short element name "v".
 */
using MongoDB.Bson.Serialization.Attributes;

namespace TelnoVik.Talk.Whiteboards.Properties.Values;

public class WhiteboardSimplePropertyValue<T> : WhiteboardPropertyValueBase
{
    public WhiteboardSimplePropertyValue(T value)
    {
        Value = value;
    }

    [BsonElement("v")]
    public T Value { get; set; }
}
