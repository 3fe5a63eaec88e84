/*
 * Maps recordings to the "recordings" collection. The string Id is stored as an ObjectId, and a
 * new one is generated on insert when the id is empty.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.Recordings.Domain;

namespace TelnoVik.Talk.Recordings.Maps;

public class ConferenceRecordingMap : MongoClassMap<ConferenceRecording>
{
    public ConferenceRecordingMap()
    {
        ToCollection("recordings");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
