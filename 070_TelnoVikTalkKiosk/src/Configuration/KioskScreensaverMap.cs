/*
 * Maps kiosk screensavers to the "kioskScreensavers" MongoDB collection, with string ids generated
 * on insert and stored as ObjectId, and with DomainId and Key required.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Kiosk.Models.Screensaver;

namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskScreensaverMap : MongoClassMap<KioskScreensaver>
{
    public KioskScreensaverMap()
    {
        ToCollection("kioskScreensavers");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.Key).SetIsRequired(true);
    }
}
