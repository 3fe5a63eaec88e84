/*
 * Maps WhiteboardLink to the "whiteboardLinks" collection, with a string Id stored as an ObjectId
 * and generated on insert when empty.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using Backyard.Data.MongoDb;

using TelnoVik.Talk.Whiteboards.Common.Models;
using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Maps;

public class WhiteboardLinkMap : MongoClassMap<WhiteboardLink>
{
    public WhiteboardLinkMap()
    {
        ToCollection("whiteboardLinks");

        this.MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));

        // Type is stored by its enum member name, so renaming a member breaks matching and reading
        // existing links.
        this.MapMember(x => x.Type)
            .SetSerializer(new EnumSerializer<WhiteboardLinkType>(MongoDB.Bson.BsonType.String));
    }
}
