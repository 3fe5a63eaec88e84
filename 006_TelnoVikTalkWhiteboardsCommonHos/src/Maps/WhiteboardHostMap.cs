/*
 * Maps WhiteboardHost to the whiteboardHosts MongoDB collection and sets how its string Id is
 * generated and stored.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.Whiteboards.Common.Host.Entities;

namespace TelnoVik.Talk.Whiteboards.Common.Host.Maps;

public class WhiteboardHostMap : MongoClassMap<WhiteboardHost>
{
    public WhiteboardHostMap()
    {
        ToCollection("whiteboardHosts");
        // Id is a string in C# but stored as a BSON ObjectId, with a new ObjectId string generated
        // when Id is null or empty.
        MapIdProperty(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
