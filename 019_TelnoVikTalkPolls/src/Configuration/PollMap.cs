/*
 * Maps Poll and Vote onto the MongoDB collections "polls" and "pollVotes" and marks which stored
 * fields must be present. Each id is held as a string in code and as an ObjectId in the database.
 * Vote documents also get a unique compound index on PollId plus VotedUserId, so the store rejects
 * a second vote under the same key.
 */
using Backyard.Data.MongoDb;
using JetBrains.Annotations;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;
using MongoDB.Driver;
using TelnoVik.Talk.Polls.Models;

namespace TelnoVik.Talk.Polls.Configuration;

[UsedImplicitly]
internal class PollMap : MongoClassMap<Poll>
{
    public PollMap()
    {
        ToCollection("polls");

        // StringSerializer with the ObjectId representation stores the string Id as a BSON
        // ObjectId, so any id handed in must be a valid 24-hex-digit ObjectId string.
        // StringObjectIdGenerator supplies a new one when Id is empty.
        MapIdMember(x => x.Id)
            .SetIsRequired(true)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));

        MapProperty(x => x.RoomName)
            .SetIsRequired(true);

        MapProperty(x => x.Title)
            .SetIsRequired(true);

        MapProperty(x => x.Options)
            .SetIsRequired(true);
    }
}

[UsedImplicitly]
internal class VoteMap : MongoClassMap<Vote>
{
    public VoteMap()
    {
        ToCollection("pollVotes");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));

        MapProperty(x => x.PollId)
            .SetIsRequired(true);

        MapProperty(x => x.OptionIds)
            .SetIsRequired(true);

        MapProperty(x => x.User)
            .SetIsRequired(true);

        // One vote per voter and poll: PollsService.AddVote relies on the duplicate key error.
        IndexModels.Add(new CreateIndexModel<Vote>(Builders<Vote>.IndexKeys.Ascending(x => x.PollId).Ascending(x => x.VotedUserId),
                                                   new CreateIndexOptions { Unique = true }));
    }
}
