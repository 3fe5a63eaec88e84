/*
 * Maps kiosk groups to the "kioskGroups" MongoDB collection, with string ids generated on insert
 * and stored as ObjectId, and with DomainId and GroupKey required.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskGroupMap : MongoClassMap<KioskGroup>
{
    public KioskGroupMap()
    {
        ToCollection("kioskGroups");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.GroupKey).SetIsRequired(true);
    }
}
