/*
 * Single property record that ties one value to an object id and an optional revision, with a UTC
 * modify time.
 */
using System;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Properties;

public record WhiteboardSingleProperty : WhiteboardPropertyBase
{
    public WhiteboardSingleProperty()
    {
        // An object initializer runs after this and can override the stamp.
        ModifyDate = DateTime.UtcNow;
    }

    public string ObjId { get; init; } = null!;

    public int? Rev { get; init; }

    public WhiteboardPropertyValueBase Value { get; init; } = null!;

    public DateTime ModifyDate { get; init; }
}
