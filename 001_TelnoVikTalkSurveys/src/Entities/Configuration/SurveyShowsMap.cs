/*
 * Registers how SurveyShow records are stored in the "surveyShows" collection. The string Id is
 * stored as an ObjectId and is generated on insert.
 */
using Backyard.Data.MongoDb;

using MongoDB.Bson;
using MongoDB.Bson.Serialization.IdGenerators;
using MongoDB.Bson.Serialization.Serializers;

namespace TelnoVik.Talk.Surveys.Entities.Configuration;

public class SurveyShowsMap : MongoClassMap<SurveyShow>
{
    public SurveyShowsMap()
    {
        ToCollection("surveyShows");

        // StringObjectIdGenerator fills an empty Id on insert, which lets callers create a
        // SurveyShow without setting Id (unlike Survey.Id, which is required).
        MapIdMember(x => x.Id).SetSerializer(new StringSerializer(BsonType.ObjectId))
                              .SetIdGenerator(StringObjectIdGenerator.Instance);

        MapProperty(x => x.DomainId).SetIsRequired(true);
        MapProperty(x => x.SurveyId).SetIsRequired(true);
        MapProperty(x => x.UserKey).SetIsRequired(true);
        MapProperty(x => x.ShowDate).SetIsRequired(true);
    }
}
