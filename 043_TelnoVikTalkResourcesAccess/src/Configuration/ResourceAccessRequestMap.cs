/*
 * Maps ResourceAccessRequest to the resourceAccessRequests MongoDB collection. Its string Id is
 * stored as a BSON ObjectId and generated on insert when unset.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.Resources.Access.Configuration;

public class ResourceAccessRequestMap : MongoClassMap<ResourceAccessRequest>
{
    public ResourceAccessRequestMap()
    {
        ToCollection("resourceAccessRequests");
        // Because the Id is serialized as an ObjectId, any value assigned in code must be a valid
        // ObjectId hex string.
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
