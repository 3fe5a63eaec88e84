/*
 * Maps WhiteboardElement to the "whiteboardElements" collection with a string Id kept as an
 * ObjectId. It also registers the key serializer and the class maps for each property value kind,
 * so stored values carry a short discriminator.
 */
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using Backyard.Data.MongoDb;

using TelnoVik.Talk.Whiteboards.BsonSerializers;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Maps;

public class WhiteboardElementMap : MongoClassMap<WhiteboardElement>
{
    public WhiteboardElementMap()
    {
        ToCollection("whiteboardElements");

        this.MapIdProperty(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));

        // TryRegisterSerializer keeps any serializer already registered for the key type instead
        // of replacing it.
        BsonSerializer.TryRegisterSerializer(new WhiteboardKeySerializer());

        // These one-letter discriminators are written into stored documents and used to pick the
        // value class on read. Renaming one would leave existing documents unreadable as that
        // class.
        RegisterSimplePropertyValueClassMap<int>("i");
        RegisterSimplePropertyValueClassMap<double>("d");
        RegisterSimplePropertyValueClassMap<string>("s");
        RegisterSimplePropertyValueClassMap<bool>("b");

        RegisterVoidPropertyValueClassMap();
        RegisterArrayPropertyValueClassMap();
        RegisterObjectPropertyValueClassMap();
    }

    /// <summary>
    /// TryRegisterClassMap only builds and registers the map when the type has none yet, so
    /// constructing this map twice does no harm.
    /// </summary>
    private static void RegisterSimplePropertyValueClassMap<T>(string discriminator) => BsonClassMap.TryRegisterClassMap<WhiteboardSimplePropertyValue<T>>(cm => ConfigureClassMap(cm, discriminator));

    private static void RegisterVoidPropertyValueClassMap() => BsonClassMap.TryRegisterClassMap<WhiteboardVoidPropertyValue>(cm => ConfigureClassMap(cm, "n"));

    private static void RegisterArrayPropertyValueClassMap() => BsonClassMap.TryRegisterClassMap<WhiteboardArrayPropertyValue>(cm => ConfigureClassMap(cm, "a"));

    private static void RegisterObjectPropertyValueClassMap() => BsonClassMap.TryRegisterClassMap<WhiteboardObjectPropertyValue>(cm => ConfigureClassMap(cm, "o"));

    /// <summary>
    /// AutoMap maps the public members first, then SetIdMember(null) stops any member becoming _id,
    /// so the values are stored as plain embedded documents.
    /// </summary>
    private static void ConfigureClassMap<T>(BsonClassMap<T> classMap, string discriminator)
    {
        classMap.AutoMap();
        classMap.SetIdMember(null);
        classMap.SetDiscriminator(discriminator);
    }
}
