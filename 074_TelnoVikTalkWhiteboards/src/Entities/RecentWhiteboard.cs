/*
 * Records that a user opened a board in a domain, with the board key and open time, under a string
 * Id that is neither required nor initialized.
 */
using Backyard.Data;

using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.Whiteboards.Entities;

public class RecentWhiteboard : IHasPrimaryKey<string>
{
    public string     Id           { get; init; }
    
    public required string        DomainId     { get; init; }
    public required UserRef       OpenedBy     { get; init; }
    public required string        WhiteboardKey { get; init; }
    public          DateTime      OpenDate     { get; init; }
}
