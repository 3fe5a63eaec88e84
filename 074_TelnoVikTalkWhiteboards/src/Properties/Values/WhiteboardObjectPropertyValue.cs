/*
 * Whiteboard property value mapping string keys to nested values, stored under the BSON key "v".
 */
using System.Collections.Generic;
using MongoDB.Bson.Serialization.Attributes;

namespace TelnoVik.Talk.Whiteboards.Properties.Values;

public class WhiteboardObjectPropertyValue : WhiteboardPropertyValueBase
{
    [BsonElement("v")]
    public Dictionary<string, WhiteboardPropertyValueBase> Value { get; init; } = new();
}
