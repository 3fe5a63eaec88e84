using System.Linq.Expressions;
using MongoDB.Bson.Serialization;
using MongoDB.Driver;

namespace Backyard.Data.MongoDb;

/// <summary>
/// Class map that also names the entity's collection, its indexes and, optionally, its row version property.
/// </summary>
public class MongoClassMap<T> : BsonClassMap<T>
{
    public string? CollectionName { get; private set; }

    public List<CreateIndexModel<T>> IndexModels { get; } = new();

    /// <summary>
    /// When set, the entity gets the optimistic concurrency repository keyed on this property.
    /// </summary>
    public Expression<Func<T, long?>>? GetRowVersionProperty { get; protected set; }

    /// <summary>
    /// Members are auto-mapped up front, so a derived map only states what differs; conventions registered
    /// before construction apply.
    /// </summary>
    public MongoClassMap()
    {
        AutoMap();
    }

    public BsonMemberMap MapId<TMember>(Expression<Func<T, TMember>> memberLambda) => MapIdMember(memberLambda);

    public MongoClassMap<T> ToCollection(string collectionName)
    {
        CollectionName = collectionName;
        return this;
    }
}
