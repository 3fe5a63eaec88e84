/*
 * Maps license token documents to the OnpremTokens MongoDB collection, with the id stored as a
 * BSON string.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.SpeechCore.Transcript.Entities.OnPrem;

namespace TelnoVik.Talk.SpeechCore.Transcript.Maps;

internal class OnPremLicenseTokenMap : MongoClassMap<OnPremLicenseToken>
{
    public OnPremLicenseTokenMap()
    {
        ToCollection("OnpremTokens");

        // StringSerializer with BsonType.String writes the id as a plain BSON string rather than
        // as an ObjectId.
        MapIdMember(x => x.Id)
           .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.String));
    }
}
