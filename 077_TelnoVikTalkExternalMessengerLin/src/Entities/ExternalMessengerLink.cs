/*
 * Record linking a source, identified by its source type and key within a domain, to one messenger
 * room; only Id is nullable and mutable.
 */
using Backyard.Data;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.ExternalMessengerLinks.Entities;

public record ExternalMessengerLink : IHasPrimaryKey<string>, IDomainEntity
{
    public string? Id { get; set; }
    public required string DomainId { get; init; }
    public required ExternalMessengerSourceType SourceType { get; init; }
    public required string SourceKey { get; init; }
    public required string MessengerRoomId { get; init; }
}
