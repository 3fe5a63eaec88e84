/*
 * Identifies a board by domain id and board id, with equality that compares both strings ordinally
 * and case-sensitively.
 */
namespace TelnoVik.Talk.Whiteboards.Models;

public struct WhiteboardKey(
    string domainId,
    string boardId) : IEquatable<WhiteboardKey>
{
    public string DomainId { get; } = domainId;
    public string BoardId { get; } = boardId;

    /// <summary>
    /// String concatenation turns a null part into empty text, so domain null and board b render as
    /// ":b".
    /// </summary>
    public override readonly string ToString() => DomainId + ":" + BoardId;

    public bool Equals(WhiteboardKey other) =>
        DomainId == other.DomainId &&
        BoardId == other.BoardId;

    public override bool Equals(object? obj) => obj is WhiteboardKey other && Equals(other);

    /// <summary>
    /// Combines the same two members that Equals checks, so equal keys always share a hash.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(DomainId, BoardId);

    public static bool operator ==(WhiteboardKey left, WhiteboardKey right) => left.Equals(right);

    public static bool operator !=(WhiteboardKey left, WhiteboardKey right) => !(left == right);
}
