/*
 * Maps kiosk news items to the "kioskNewsItems" MongoDB collection, with string ids generated on
 * insert and stored as ObjectId. Domain, kiosk, type, creation date and timestamp are required.
 * The news type is stored as its enum name string rather than a number.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskNewsItemMap : MongoClassMap<KioskNewsItem>
{
    public KioskNewsItemMap()
    {
        ToCollection("kioskNewsItems");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.KioskId).SetIsRequired(true);
        MapProperty(x => x.Type)
            .SetIsRequired(true)
            .SetSerializer(new EnumSerializer<KioskNewsType>(BsonType.String));
        MapProperty(x => x.CreateDate).SetIsRequired(true);
        MapProperty(x => x.Timestamp).SetIsRequired(true);
    }
}
