/*
 * Maps host records to the recorderHosts MongoDB collection. The string Id is stored as a BSON
 * ObjectId, and an ObjectId string is generated when an inserted record has none.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.Broadcasting.HostPool.Domain.Maps
{
    internal class BroadcastingHostInfoMap : MongoClassMap<BroadcastingHostInfo>
    {
        public BroadcastingHostInfoMap()
        {
            ToCollection("recorderHosts");
            MapIdMember(x => x.Id).SetIdGenerator(StringObjectIdGenerator.Instance).SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
        }
    }
}
