/*
 * Maps kiosk daemon documents to the "kioskDaemons" MongoDB collection, with string ids generated
 * on insert and stored as ObjectId. DomainId is required, and Status is written even at its
 * default value. The video capture detection enum is registered process-wide to serialize as
 * strings.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Kiosk.Domain;

namespace TelnoVik.Talk.Kiosk.Configuration;

public class KioskDaemonMap : MongoClassMap<KioskDaemon>
{
    public KioskDaemonMap()
    {
        ToCollection("kioskDaemons");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.Status).SetIgnoreIfDefault(false);
        BsonSerializer.TryRegisterSerializer(new EnumSerializer<KioskVideoCaptureDetectionType>(BsonType.String));
    }
}
