using Backyard.Data.MongoDb;

using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations.Maps;

/// <summary>
/// Maps Federation to the "federations" collection with an ObjectId-backed string Id. StatusInfo
/// and Status must be present in each document.
/// </summary>
public class FederationMap : MongoClassMap<Federation>
{
    public FederationMap()
    {
        ToCollection("federations");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
        MapMember(x => x.StatusInfo)
            .SetIsRequired(true);
        // The status is stored as the enum member name, not as a number, so renaming a member
        // breaks existing documents.
        MapMember(x => x.Status)
            .SetIsRequired(true)
            .SetSerializer(new EnumSerializer<FederationStatus>(MongoDB.Bson.BsonType.String));
    }
}
