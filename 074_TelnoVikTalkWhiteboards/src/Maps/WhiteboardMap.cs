/*
 * Maps Whiteboard to the "whiteboards" collection, storing its string Id as an ObjectId and
 * generating one on insert when the Id is empty.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using Backyard.Data.MongoDb;

using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Maps;

public class WhiteboardMap : MongoClassMap<Whiteboard>
{
    public WhiteboardMap()
    {
        ToCollection("whiteboards");

        this.MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
