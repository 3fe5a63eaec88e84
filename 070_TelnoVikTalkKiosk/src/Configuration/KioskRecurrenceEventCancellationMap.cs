/*
 * Maps recurrence event cancellations to the "kioskRecurrenceEventsCancellations" MongoDB
 * collection, with string ids generated on insert and stored as ObjectId. Domain, kiosk,
 * recurrence event id, skip count and update time are all required fields.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskRecurrenceEventCancellationMap : MongoClassMap<KioskRecurrenceEventCancellation>
{
    public KioskRecurrenceEventCancellationMap()
    {
        ToCollection("kioskRecurrenceEventsCancellations");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.KioskId).SetIsRequired(true);
        MapProperty(x => x.RecurrenceEventId).SetIsRequired(true);
        MapProperty(x => x.SkipCount).SetIsRequired(true);
        MapProperty(x => x.UpdatedAt).SetIsRequired(true);
    }
}
