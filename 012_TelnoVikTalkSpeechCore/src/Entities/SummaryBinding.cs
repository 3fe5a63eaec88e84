/*
 * Records which provider and external id produced a summary of each type, when, and its result
 * version; extra stored fields are ignored.
 */
using MongoDB.Bson.Serialization.Attributes;

namespace TelnoVik.Talk.SpeechCore.Entities;

[BsonIgnoreExtraElements]
public sealed class SummaryBinding
{
    public string SummaryType { get; set; } = null!;
    public string? Provider { get; set; }
    public string? ExternalId { get; set; }
    public DateTime CreatedAt { get; set; }
    public int ResultVersion { get; set; }
}
