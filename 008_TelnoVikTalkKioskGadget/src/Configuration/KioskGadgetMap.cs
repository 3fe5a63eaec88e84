/*
 * Maps the KioskGadget entity to the kioskGadgets MongoDB collection. The string Id is stored as
 * an ObjectId and is generated on insert, and five properties are marked required.
 */
using System.Linq.Expressions;

using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Kiosk.Gadget.Domain;

namespace TelnoVik.Talk.Kiosk.Gadget.Configuration;

public class KioskGadgetMap : Backyard.Data.MongoDb.MongoClassMap<KioskGadget>
{
    public KioskGadgetMap()
    {
        ToCollection("kioskGadgets");

        MapIdMember(x => x.Id).SetIdGenerator(MongoDB.Bson.Serialization.IdGenerators.StringObjectIdGenerator.Instance)
                              .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.Key).SetIsRequired(true);
        MapProperty(x => x.KioskId).SetIsRequired(true);
        MapProperty(x => x.Type).SetIsRequired(true);
        MapProperty(x => x.Title).SetIsRequired(true);

        // The enum serializer is registered globally so gadget types are stored as strings;
        // TryRegister keeps any serializer already registered for the enum.
        BsonSerializer.TryRegisterSerializer(new EnumSerializer<KioskGadgetType>(MongoDB.Bson.BsonType.String));
    }
}
