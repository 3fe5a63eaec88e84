/*
 * Maps WhiteboardGenerateTask to the "whiteboardGenerateTasks" collection, with an ObjectId-backed
 * string Id generated on insert.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using Backyard.Data.MongoDb;

using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Enums;

namespace TelnoVik.Talk.Whiteboards.Maps;

public class WhiteboardGenerateTaskMap : MongoClassMap<WhiteboardGenerateTask>
{
    public WhiteboardGenerateTaskMap()
    {
        ToCollection("whiteboardGenerateTasks");

        this.MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));

        // State is stored as the enum member's name, not its number, so renaming a member breaks
        // reading stored tasks.
        this.MapMember(x => x.State)
            .SetSerializer(new EnumSerializer<WhiteboardGenerateTaskState>(MongoDB.Bson.BsonType.String));
    }
}
