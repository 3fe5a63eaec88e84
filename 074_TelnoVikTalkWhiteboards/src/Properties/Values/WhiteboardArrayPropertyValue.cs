/*
 * Whiteboard property value holding an ordered list of nested values, stored under the BSON key
 * "v".
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace TelnoVik.Talk.Whiteboards.Properties.Values;

public class WhiteboardArrayPropertyValue : WhiteboardPropertyValueBase
{
    [BsonElement("v")]
    public List<WhiteboardPropertyValueBase> Value { get; init; } = new(2);
}
