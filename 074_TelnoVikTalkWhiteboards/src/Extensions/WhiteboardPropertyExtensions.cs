/*
 * Helpers for single properties: one builds a lookup key from board key, object id and property
 * name, and the other picks the winner of two versions.
 */
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Extensions;

public static class WhiteboardPropertyExtensions
{
    public static WhiteboardPropertyKey ToPropertyKey(this WhiteboardSingleProperty property, WhiteboardKey whiteboardKey)
    {
        return new(new(whiteboardKey, property.ObjId), property.Name);
    }

    public static WhiteboardSingleProperty Merge(this WhiteboardSingleProperty first, WhiteboardSingleProperty second)
    {
        if (second.Rev > first.Rev)
            return second;

        if (second.Rev == first.Rev)
        {
            // Equal revisions fall back to an ordinal nonce comparison, so Rev 3 with nonce "b"
            // beats Rev 3 with "a"; with equal nonces the first wins.
            return string.Compare(second.Nonce, first.Nonce, StringComparison.Ordinal) > 0 ? second : first;
        }

        return first;
    }
}
