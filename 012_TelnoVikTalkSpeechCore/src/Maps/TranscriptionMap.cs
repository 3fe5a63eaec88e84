/*
 * Maps Transcription to the "transcriptions" MongoDB collection and stores its string Id as an
 * ObjectId generated on insert. It also registers an Int32 serializer so TranscribeStatus values
 * are stored as numbers.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.SpeechCore.Entities;

namespace TelnoVik.Talk.SpeechCore.Maps;

internal class TranscriptionMap : MongoClassMap<Transcription>
{
    public TranscriptionMap()
    {
        ToCollection("transcriptions");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));

        // TryRegisterSerializer leaves an existing registration in place instead of throwing, so
        // building this map more than once is harmless.
        BsonSerializer.TryRegisterSerializer(new EnumSerializer<TranscribeStatus>(BsonType.Int32));
    }
}
