/*
 * Marks an entity that belongs to a single domain, named by DomainId.
 */
namespace TelnoVik.Talk.MongoDb.Extensions.Entities;

public interface IDomainEntity
{
    string DomainId { get; }
}
