/*
 * Maps UserFeatureLimit to the "userFeatureLimits" collection, generating string ObjectId keys.
 * Both Id and UserId are strings in code but stored as BSON ObjectId values.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Users.FeatureLimits.Entities;

namespace TelnoVik.Talk.Users.FeatureLimits.Configuration;

internal class UserFeatureLimitsMap : MongoClassMap<UserFeatureLimit>
{
    public UserFeatureLimitsMap()
    {
        ToCollection("userFeatureLimits");

        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(BsonType.ObjectId));
        // UserId must therefore hold a valid ObjectId hex string, or serialization fails.
        MapMember(x => x.UserId).SetSerializer(new StringSerializer(BsonType.ObjectId));
    }
}
