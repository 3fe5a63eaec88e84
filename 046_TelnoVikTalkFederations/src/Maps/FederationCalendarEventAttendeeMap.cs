using Backyard.Data.MongoDb;

using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

using TelnoVik.Talk.Federations.Entities;

namespace TelnoVik.Talk.Federations.Maps;

/// <summary>
/// Maps attendee records to the "federationCalendarEventAttendees" collection. The string Id is
/// stored as a BSON ObjectId, and a new one is generated when Id is null or empty.
/// </summary>
public class FederationCalendarEventAttendeeMap : MongoClassMap<FederationsCalendarEventAttendee>
{
    public FederationCalendarEventAttendeeMap()
    {
        ToCollection("federationCalendarEventAttendees");
        MapIdMember(x => x.Id)
            .SetIdGenerator(StringObjectIdGenerator.Instance)
            .SetSerializer(new StringSerializer(MongoDB.Bson.BsonType.ObjectId));
    }
}
