/*
 * Maps Room to the rooms collection with its string Id stored as an ObjectId; ids default to
 * empty, so a new room gets a generated ObjectId.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.Rooms.Entities;

namespace TelnoVik.Talk.Rooms.Maps;

public class RoomMap : MongoClassMap<Room>
{
    public RoomMap()
    {
        ToCollection("rooms");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
