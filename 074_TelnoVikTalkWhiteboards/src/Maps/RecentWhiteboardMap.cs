/*
 * Maps RecentWhiteboard to the "recentWhiteboards" collection, storing its string Id as a BSON
 * ObjectId that is generated on insert when the Id is empty.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using Backyard.Data.MongoDb;

using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Maps;

public class RecentWhiteboardMap : MongoClassMap<RecentWhiteboard>
{
    public RecentWhiteboardMap()
    {
        ToCollection("recentWhiteboards");

        this.MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
