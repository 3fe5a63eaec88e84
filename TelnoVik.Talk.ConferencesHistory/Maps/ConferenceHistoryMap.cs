/*
 * Maps ConferenceHistory to the conferencesHistory collection and stores its string Id as an
 * ObjectId.
 */
using Backyard.Data.MongoDb;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using TelnoVik.Talk.ConferencesHistory.Entities;

namespace TelnoVik.Talk.ConferencesHistory.Maps;

public class ConferenceHistoryMap : MongoClassMap<ConferenceHistory>
{
    public ConferenceHistoryMap()
    {
        ToCollection("conferencesHistory");
        // Id defaults to string.Empty, which the generator counts as empty and replaces on insert.
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
