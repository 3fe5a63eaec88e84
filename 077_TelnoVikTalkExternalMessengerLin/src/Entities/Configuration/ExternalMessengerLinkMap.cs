/*
 * Maps link documents to the MongoDB collection: the string id is stored as an ObjectId, and all
 * four link fields are required.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.ExternalMessengerLinks.Entities.Configuration;

internal class ExternalMessengerLinkMap : MongoClassMap<ExternalMessengerLink>
{
    public ExternalMessengerLinkMap()
    {
        ToCollection("externalMessengerLinks");
        // When Id is empty on insert, a new ObjectId string is generated for it.
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));
        MapProperty(x => x.DomainId).SetIsRequired(true);
        // Stored as the enum member name, so renaming a member breaks reading of existing
        // documents.
        MapProperty(x => x.SourceType).SetIsRequired(true).SetSerializer(new EnumSerializer<ExternalMessengerSourceType>(BsonType.String));
        MapProperty(x => x.SourceKey).SetIsRequired(true);
        MapProperty(x => x.MessengerRoomId).SetIsRequired(true);
    }
}
