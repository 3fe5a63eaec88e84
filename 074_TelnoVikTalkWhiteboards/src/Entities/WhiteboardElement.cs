/*
 * Holds one stored board element: its ids, the owning board key, and named properties saved under
 * the field name "props".
 */
using Backyard.Data;

using MongoDB.Bson.Serialization.Attributes;

using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties;

namespace TelnoVik.Talk.Whiteboards.Entities;

public class WhiteboardElement : IHasPrimaryKey<string>
{
    public string Id { get; init; } = null!;

    public string ObjId { get; init; } = null!;

    public WhiteboardKey BoardKey { get; init; }

    [BsonElement("props")]
    public Dictionary<string, WhiteboardSingleProperty> Properties { get; init; } = new();

    /// <summary>
    /// ModifyDate defaults to the UTC time of construction. It is the only settable member.
    /// </summary>
    public DateTime ModifyDate { get; set; } = DateTime.UtcNow;

    public bool Deleted { get; init; } = false;
}
