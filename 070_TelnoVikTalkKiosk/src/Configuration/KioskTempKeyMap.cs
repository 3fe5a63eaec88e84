/*
 * Maps temporary kiosk keys to the "kioskTempKeys" MongoDB collection, with string ids generated
 * on insert and stored as ObjectId, and DomainId required.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskTempKeyMap : MongoClassMap<KioskTempKey>
{
    public KioskTempKeyMap()
    {
        ToCollection("kioskTempKeys");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));

        MapProperty(x => x.DomainId).SetIsRequired(true);
    }
}
