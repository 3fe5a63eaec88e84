/*
 * Identifies one named property of one board element, and builds value equality and hashing on the
 * nested element key plus the property name.
 */
namespace TelnoVik.Talk.Whiteboards.Models;

public struct WhiteboardPropertyKey(
    WhiteboardElementKey elementKey,
    string prop)
    : IEquatable<WhiteboardPropertyKey>
{
    public WhiteboardElementKey ElementKey { get; } = elementKey;

    public string Prop { get; } = prop;

    /// <summary>
    /// Extends the element key's text form; domain d, board b, object o and prop p give "d:b:o:p".
    /// </summary>
    public override readonly string ToString() => $"{ElementKey}:{Prop}";

    /// <summary>
    /// Delegates to the element key's own Equals, which checks domain, board and object id, then
    /// compares the property name ordinally.
    /// </summary>
    public bool Equals(WhiteboardPropertyKey other) =>
        ElementKey.Equals(other.ElementKey) &&
        Prop == other.Prop;

    public override bool Equals(object? obj) =>
        obj is WhiteboardPropertyKey other &&
        Equals(other);

    public override int GetHashCode() => HashCode.Combine(ElementKey, Prop);

    public static bool operator ==(WhiteboardPropertyKey left, WhiteboardPropertyKey right) => left.Equals(right);

    public static bool operator !=(WhiteboardPropertyKey left, WhiteboardPropertyKey right) => !(left == right);
}
