/*
 * Sets no collection and only stores Source by its enum member name rather than its number.
 */
using MongoDB.Bson.Serialization.Serializers;

using Backyard.Data.MongoDb;

using TelnoVik.Talk.Whiteboards.Entities;

namespace TelnoVik.Talk.Whiteboards.Maps;

public class WhiteboardImportInfoMap : MongoClassMap<WhiteboardImportInfo>
{
    public WhiteboardImportInfoMap()
    {
        this.MapMember(x => x.Source)
            .SetSerializer(new EnumSerializer<WhiteboardImportSource>(MongoDB.Bson.BsonType.String));
    }
}
