/*
 * Identifies one element within one board by pairing a board key with an object id, with value
 * equality over both parts.
 */
namespace TelnoVik.Talk.Whiteboards.Models;

public struct WhiteboardElementKey(
    WhiteboardKey boardKey,
    string objId)
    : IEquatable<WhiteboardElementKey>
{
    public WhiteboardKey BoardKey { get; } = boardKey;

    public string ObjId { get; } = objId;

    /// <summary>
    /// Renders the board key, then the object id; domain d, board b and object o give "d:b:o".
    /// </summary>
    public override readonly string ToString() => $"{BoardKey}:{ObjId}";

    public bool Equals(WhiteboardElementKey other) =>
        BoardKey == other.BoardKey &&
        ObjId == other.ObjId;

    public override bool Equals(object? obj) =>
        obj is WhiteboardElementKey other &&
        Equals(other);

    /// <summary>
    /// Hashes the same two members that equality compares, so equal keys hash alike in dictionaries
    /// and sets.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(BoardKey, ObjId);

    public static bool operator ==(WhiteboardElementKey left, WhiteboardElementKey right) => left.Equals(right);

    public static bool operator !=(WhiteboardElementKey left, WhiteboardElementKey right) => !(left == right);
}
