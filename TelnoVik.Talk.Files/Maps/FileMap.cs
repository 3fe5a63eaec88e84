/*
 * Stores every File kind in the "files" collection with a type discriminator for Document and
 * Image, so reads return the right subclass; Id is generated on insert and saved as an ObjectId.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.Files.Domain;

namespace TelnoVik.Talk.Files.Maps;

public class FileMap : MongoClassMap<Domain.File>
{
    public FileMap()
    {
        ToCollection("files");
        SetIsRootClass(true);
        AddKnownType(typeof(Document));
        AddKnownType(typeof(Image));
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
