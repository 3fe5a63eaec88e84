/*
 * Mongo class maps for chat: each names its collection and stores the string Id as an ObjectId,
 * generating a new one on insert when the Id is null or empty.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.Chat.Entities;

namespace TelnoVik.Talk.Chat.Maps;

public class ChatChannelMap : MongoClassMap<ChatChannel>
{
    public ChatChannelMap()
    {
        ToCollection("chatChannels");
        // A new ChatChannel record is built with a null Id, which the generator fills in on
        // insert.
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}

public class ChatMessageMap : MongoClassMap<ChatMessage>
{
    public ChatMessageMap()
    {
        ToCollection("chatMessages");
        // A stored Id must be a valid 24-hex-digit ObjectId string, or serializing it fails.
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
